/*
 * A fixed-size slot that holds one CompetitionListItem, which Enable creates and Disable cleans
 * up. The slot keeps its size while the item is absent, and CreateControls enables it right away.
 */
using Data;

public class CompetitionListItemContainer : FixedSizeDynamicContent, ICompetitionItemContainer
{
    private readonly CompetitionData _competitionData;
    private CompetitionListItem _item;

    public CompetitionListItemContainer(CompetitionData competitionData, int h = 768, int w = 158)
        : base(null, new Point(h, w))
    {
        _competitionData = competitionData;
    }

    public void Enable()
    {
        // The guard keeps repeated Enable calls from adding duplicate items.
        if (_item != null)
            return;

        _item = AddChild<CompetitionListItem>(IoCSetup.Resolve<CompetitionListItem>(_competitionData));
    }

    public void Disable()
    {
        // Cleans the item before dropping the reference, so a later Enable builds a fresh one.
        if (_item != null)
            _item.Clean();

        _item = null;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // With a top-left pivot, the item sits at the slot's top-left corner.
        UIWidget.pivot = UIWidget.Pivot.TopLeft;
        Enable();
    }
}
