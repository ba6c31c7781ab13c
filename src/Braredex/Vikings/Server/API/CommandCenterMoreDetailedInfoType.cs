namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// The watchtower level from which a detail of an incoming attack march is shown in the command
    /// center (DataHelper.CanShowMarchValue takes the level as an int).
    /// </summary>
    public static class CommandCenterMoreDetailedInfoType
    {
        public const int HeroMorale = 1;
        public const int HeroLocation = 2;
        public const int UnitCountTextFotInvisible = 3;
        public const int UnitCountForNear = 4;
    }
}
