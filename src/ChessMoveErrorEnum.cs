namespace ChessApplication
{
    /// <summary>
    /// This enumerator provides 7 possible results for a chess move method.
    /// </summary>
    public enum ChessMoveErrorEnum
    {
        /// <summary>
        /// No error was detected with the requested chess move.
        /// </summary>
        NoError,

        /// <summary>
        /// The player has selected no piece.
        /// </summary>
        NoPiece,

        /// <summary>
        /// The player has selected a piece that is not of his color.
        /// </summary>
        WrongSide,

        /// <summary>
        /// The player has selected a piece that if moved the selected piece will
        /// put his own king in check.
        /// </summary>
        PutMyKingInCheck,

        /// <summary>
        /// Game has been ended.
        /// </summary>
        GameHasEnded,

        /// <summary>
        /// The player has selected an illegal move with the selected piece.
        /// </summary>
        IllegalMove,

        /// <summary>
        /// The player has claimed a draw, but the game configuration allows none.
        /// </summary>
        IllegalDrawClaim
    }
}
