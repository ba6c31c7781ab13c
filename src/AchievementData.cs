using SimpleJson;

/// <summary>
/// Progress of one achievement ("ach.upd"). Keys: "gid" the Google Play achievement id, "ss" the
/// steps the server counts, "cs" the steps shown on the client, "v" the value reached.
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
}
