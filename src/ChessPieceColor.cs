namespace ChessApplication
{
    /// <summary>
    /// Enumerator to describe the the set of possible chess piece colors.
    /// </summary>
    public enum ChessPieceColor
    {
        /// <summary>Black color.</summary>
        Black,

        /// <summary>White color.</summary>
        White
    }
}
