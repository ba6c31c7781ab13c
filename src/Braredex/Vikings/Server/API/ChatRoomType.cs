namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// The chat mini panel maps its item i to room i + 1: Common first, Alliance second.
    /// The manager's public room is the common tab's; its (enemy) kingdom room is the competition
    /// and enemy-kingdom tabs' and the mini panel's.
    /// </summary>
    public enum ChatRoomType
    {
        Common = 1,
        Alliance = 2,
        Public = Common,
        Kingdom = 4,
        AllianceLeaders = 5,
        Private = 6,
        Competition = Kingdom,
        EnemyCity = Kingdom,
        Enemy = Kingdom
    }
}
