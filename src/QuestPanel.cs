
/// <summary>
/// Captioned panel for one quest. Inside a background it places top and bottom borders from the
/// helper around the quest info, which by default is a scroll holding the description, a spacer and
/// an IoC-resolved QuestAwardBlock; subclasses can replace it by overriding AddQuestInfo.
/// </summary>
public class QuestPanel : CaptionPanel
{
    private IQuestPanelHelper _helper;

    public QuestPanel()
    {
    }

    protected Scroll Scroll { get; private set; }

    protected override void CreateControls()
    {
        base.CreateControls();

        _helper = IoCSetup.Resolve<IQuestPanelHelper>();

        Caption = Language.Quests_Dialog.Connected_Win_Name;
        
        BackgroundControl background = AddChild(new BackgroundControl());
        _helper.AddTopBorder(background);
        AddQuestInfo(background);
        _helper.AddBottomBorder(background);
    }

    protected virtual void AddQuestInfo(DynamicControl layout)
    {
        Scroll = layout.AddChild(new Scroll());
        _helper.AddDescription(Scroll);
        _helper.AddSpacing(Scroll);
        Scroll.AddChild(IoCSetup.Resolve<QuestAwardBlock>());
    }
}
