namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// The watchtower level from which a value of an incoming attack march is shown
    /// (DataHelper.CanShowMarchValue takes the level as an int).
    /// </summary>
    public static class MarchValue
    {
        public const int TargetUser = 1;
        public const int RemainingTime = 2;
    }
}
