namespace ChessApplication
{
    /// <summary>
    /// Enumerator which describes the type of a move.
    /// </summary>
    public enum ChessMoveType
    {
        /// <summary>Backward move.</summary>
        Backward,

        /// <summary>Ordinary move.</summary>
        Ordinary,

        /// <summary>Forward move.</summary>
        Forward,

        /// <summary>Move up by 1 square.</summary>
        ForwardPlus,

        /// <summary>Move up by 2 squares.</summary>
        ForwardPlus2,

        /// <summary>Capture move, used by all peices and pawns.</summary>
        Capture
    }
}
