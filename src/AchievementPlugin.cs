/*
 * Bridges achievement traffic with the server. The constructor registers a handler for "ach.upd"
 * events, and each one raises AchievenentUpdate with an AchievementData built from the payload.
 * UpdateAchievement sends an "act.ach" request carrying the id as "gid".
 */
using Server;

public class AchievementPlugin : BasePlugin
{
    public const string ACHIEVEMENT_UPDATE = "ach.upd";
    public const string ACHIEVEMENT_SUCCESS = "act.ach";

    public event ParameterHandler<AchievementData> AchievenentUpdate;

    public void UpdateAchievement(string achievement)
    {
        Send(RequestBuilder.Build(ACHIEVEMENT_SUCCESS).AddParam("gid", achievement));
    }

    public AchievementPlugin(ServerController server)
    {
        server.AddServerEventListener(ACHIEVEMENT_UPDATE, AchievementUpdateHandler);
    }

    private void AchievementUpdateHandler(Server.SocketEventData data)
    {
        if (AchievenentUpdate != null)
            AchievenentUpdate(new AchievementData(data.Data));
    }
}
