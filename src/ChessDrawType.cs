namespace ChessApplication
{
    /// <summary>
    /// Different types of draw.
    /// </summary>
    public enum ChessDrawType
    {
        /// <summary>
        /// No draw applies.
        /// </summary>
        NoDraw,

        /// <summary>
        /// Stalemate: the player to move has no legal moves and is not in check.
        /// </summary>
        UnableToMove,

        /// <summary>
        /// 50-move rule: within the last 50 moves no pawn has moved and no capture has been made.
        /// </summary>
        Rule50Move,

        /// <summary>
        /// The board configuration has been repeated.
        /// </summary>
        RuleRepetition,

        /// <summary>
        /// Too few pieces remain on the board.
        /// </summary>
        RuleFewPieces
    }
}
