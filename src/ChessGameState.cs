namespace ChessApplication
{
    /// <summary>
    /// The game state describes the state of the game at any time
    /// </summary>
    public enum ChessGameState
    {
        /// <summary>
        /// Regular game play state.
        /// </summary>
        Ordinary,

        /// <summary>
        /// The black player is in check.
        /// </summary>
        BlackInCheck,

        /// <summary>
        /// The white player is in check.
        /// </summary>
        WhiteInCheck,

        /// <summary>
        /// The game ended in a draw.
        /// </summary>
        Draw,

        /// <summary>
        /// Black player won this game.
        /// </summary>
        BlackWon,

        /// <summary>
        /// White player won this game.
        /// </summary>
        WhiteWon
    }
}
