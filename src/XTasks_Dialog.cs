/// <summary>
/// Supplies localized labels for a task dialog. Each string property reads one fixed key from
/// Language.listId and casts it to string on every access, so it always matches the table's current
/// contents. Task_Types instead builds a seven-entry JSONArray once per instance and returns that
/// cached array on every later read.
/// </summary>
public class XTasks_Dialog
{
    public string TaskIsDone
    {
        get { return (string) Language.listId["id2584"]; }
    }

    public string Tab_VIP
    {
        get { return (string) Language.listId["id1148"]; }
    }

    public string Performed
    {
        get { return (string) Language.listId["id1152"]; }
    }

    public string ToPerformThisTaskYouHaveToBuyVIP
    {
        get { return (string) Language.listId["id1162"]; }
    }

    public string Time
    {
        get { return (string) Language.listId["id2580"]; }
    }

    public string Type
    {
        get { return (string) Language.listId["id2579"]; }
    }

    public string TimeLeftTillUpdateTaskList
    {
        get { return (string) Language.listId["id1151"]; }
    }

    public string NoAvailableTasks
    {
        get { return (string) Language.listId["id2087"]; }
    }

    public string ToPerformThisTaskYouNeedAllianceJoinOneOrCreate
    {
        get { return (string) Language.listId["id1161"]; }
    }

    public string Reward
    {
        get { return (string) Language.listId["id1159"]; }
    }

    public string YouCanRefreshListOfAvailableTasksUsingItemN
    {
        get { return (string) Language.listId["id7504"]; }
    }

    public string Tab_Regular
    {
        get { return (string) Language.listId["id1150"]; }
    }

    public string AllTasksOfThisTypeAreDoneNewTasksWillBeAvailableIn
    {
        get { return (string) Language.listId["id2581"]; }
    }

    public string Tab_Alliance
    {
        get { return (string) Language.listId["id1149"]; }
    }

    public string DifficultyTask
    {
        get { return (string) Language.listId["id2583"]; }
    }

    public string AllTasksOfThisTypeAreDoneNewTasksWillBeAvailableIn_New
    {
        // This key is separate from the id2581 text above. Both properties exist side by side, and
        // the caller chooses which wording to show.
        get { return (string) Language.listId["id12604"]; }
    }

    public string Win_Name
    {
        get { return (string) Language.listId["id1147"]; }
    }

    private SimpleJson.JSONArray _Task_Types;

    public SimpleJson.JSONArray Task_Types
    {
        get
        {
            // After the first read the cached array is returned unchanged. It keeps the table's
            // contents from that moment, and any caller that modifies it affects later reads on
            // this instance.
            if (_Task_Types != null)
                return _Task_Types;
            _Task_Types = new SimpleJson.JSONArray();
            // These calls fix the index order: indexes 0 to 5 hold id1153 to id1158, and index 6
            // holds id2274, which breaks the run. No string property in this class uses any of
            // these seven keys.
            _Task_Types.Add(Language.listId["id1153"]);
            _Task_Types.Add(Language.listId["id1154"]);
            _Task_Types.Add(Language.listId["id1155"]);
            _Task_Types.Add(Language.listId["id1156"]);
            _Task_Types.Add(Language.listId["id1157"]);
            _Task_Types.Add(Language.listId["id1158"]);
            _Task_Types.Add(Language.listId["id2274"]);
            return _Task_Types;
        }
    }
}
