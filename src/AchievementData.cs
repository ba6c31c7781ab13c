using SimpleJson;

/// <summary>
/// Progress of one achievement ("ach.upd"). Keys: "gid" the Google Play achievement id, "ss" the
/// steps the server counts, "cs" the steps the achievement takes on the client (Play Games), "v"
/// the value reached. It is unlocked once the server's steps reach the client's.
/// </summary>
public class AchievementData
{
    public AchievementData(JSONNode data)
    {
        GoogleAchievementID = data["gid"].Value;
        ServerSteps = data["ss"].AsInt;
        ClientSteps = data["cs"].AsInt;
        Value = data["v"].AsInt;
    }

    public string GoogleAchievementID { get; private set; }

    public int ServerSteps { get; private set; }

    public int ClientSteps { get; private set; }

    public int Value { get; private set; }

    public bool IsUnlocked
    {
        get { return ServerSteps >= ClientSteps; }
    }
}
