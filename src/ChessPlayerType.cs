namespace ChessApplication
{
    /// <summary>
    /// Enumerator which represents the type of a chess game player...
    /// </summary>
    public enum ChessPlayerType
    {
        /// <summary>Human player.</summary>
        Human,

        /// <summary>Computer player (AI).</summary>
        Computer,

        /// <summary>Human player via network, client.</summary>
        HumanIPNetworkClient,

        /// <summary>Human player via network, server.</summary>
        HumanIPNetworkServer,

        /// <summary>Human player via e-mail, asynchrnous.</summary>
        HumanEmail
    }
}
