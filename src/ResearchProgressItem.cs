/*
 * Progress entry for a research queue item: it keeps the ResearchData, shows the research upgrade
 * label, sets _checkFreeAcceleration and reports Helpable as true. Acceleration opens the research
 * speed-up panel, and free acceleration asks the server to complete the research. Help sends an
 * alliance request, and an icon click opens the researches view of the current city.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class ResearchProgressItem : ProgressItem
{
    private readonly Data.ResearchData _data;

    public ResearchProgressItem(Data.ResearchData data) : base(data)
    {
        _data = data;
        _checkFreeAcceleration = true;
        ActionName = Language.City_Dialog.UpgradingResearch;

        QueueData = data;
    }

    public Data.ResearchData QueueData { get; private set; }

    protected override bool Helpable { get { return true; } }

    public override void Accelerate()
    {
        PanelManager.ShowResearchSpeedup(QueueData.QueueKey);
    }

    public override void FreeAccelerate()
    {
        CoreBase.Server.Research.Complete(QueueData.QueueKey);
    }

    /// <summary>
    /// Returns early when a help request already exists, so at most one request per queue key is
    /// sent from here.
    /// </summary>
    public override void HelpProcess()
    {
        if (!IsHelpAvailable)
        {
            return;
        }

        CoreBase.Server.Alliance.RequestResearchHelp(QueueData.QueueKey);
    }

    /// <summary>
    /// Does nothing without data and, unlike the recovery item, does not call base.IconClick.
    /// </summary>
    public override void IconClick()
    {
        if (_data == null)
        {
            return;
        }
        PanelManager.OpenResearches(CoreBase.Game.User.CurrentCityId, _data.Research.Type);
    }

    /// <summary>
    /// True only when the user holds no Research help request under this queue key.
    /// </summary>
    public override bool IsHelpAvailable
    {
        get
        {
            return !CoreBase.Game.User.ContainsUserHelpRequest(HelpType.Research, QueueData.QueueKey);
        }
    }
}
