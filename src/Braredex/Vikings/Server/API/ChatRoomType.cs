namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// The chat mini panel maps its item i to room i + 1: Common first, Alliance second.
    /// </summary>
    public enum ChatRoomType
    {
        Common = 1,
        Alliance = 2,
        Public = 3,
        Kingdom = 4,
        AllianceLeaders = 5,
        Private = 6,
        Competition = 7,
        EnemyCity = 8,
        Enemy = 9
    }
}
