/*
 * Shows an info line and a comment for a kingdom-battle system mail and sizes itself to the
 * comment. CreateControls picks both texts from the subtype. PreferableSize measures the rendered
 * comment and passes its height to the size controller before asking the base for the size.
 */
using EZData;
using Braredex.Vikings.Server.API;

public class InfoBlockKingdomBattle : SystemCommonBlock
{
    private readonly EZData.Property<string> _privateInfoProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCommentProperty = new EZData.Property<string>();

    public EZData.Property<string> InfoProperty
    {
        get { return _privateInfoProperty; }
    }

    public string Info
    {
        get { return InfoProperty.GetValue(); }
        set { InfoProperty.SetValue(value); }
    }

    public EZData.Property<string> CommentProperty
    {
        get { return _privateCommentProperty; }
    }

    public string Comment
    {
        get { return CommentProperty.GetValue(); }
        set { CommentProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get
        {
            // The CommentText height must reach the controller as 'messageHeight' before
            // base.PreferableSize is read. The cast truncates, so a comment 84.7 units tall is
            // passed as 84.
            var commentText = Instance.transform.Find("CommentText");
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(commentText);
            var messageHeight = (int)bounds.size.y;
            _preferableSizeController.SetParameter("messageHeight", messageHeight);
            return base.PreferableSize;
        }
    }
    public InfoBlockKingdomBattle() : base("InfoBlockKingdomBattle")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Only the two kingdom victory subtypes set texts; any other subtype leaves Info and
        // Comment unset.
        switch (Mail.System.SubType)
        {
            case SystemMailType.KingdomVictoryInCompetition:
                Info = (string)Language.Types_Of_System_Messages.Message[30];
                Comment = Language.KingdomsWar.VictoryInCompetitionMessages_Text;
                break;
            case SystemMailType.KingdomVictoryRaidBonus:
                Info = (string)Language.Types_Of_System_Messages.Message[35];
                Comment = Language.KingdomsWar.KvkTwoVictoryCompetitions_Text;
                break;
        }
    }
}
