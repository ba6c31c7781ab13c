/*
 * A fixed-size slot that holds one SpecialCompetitionListItem, created on Enable and cleaned up on
 * Disable. Enable picks the item's prefab from the competition type, and CreateControls enables it
 * straight away.
 */
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class SpecialCompetitionListItemContainer : FixedSizeDynamicContent, ICompetitionItemContainer
{
    private readonly CompetitionData _competitionData;
    private SpecialCompetitionListItem _item;

    public SpecialCompetitionListItemContainer(CompetitionData competitionData, int h = 768, int w = 142)
        : base(null, new Point(h, w))
    {
        _competitionData = competitionData;
    }
    
    public void Enable()
    {
        // The guard keeps repeated Enable calls from adding a second item.
        if (_item != null)
            return;

        string prefabName;
        // Monster dungeon and the two kingdom winner types each get their own prefab; every other
        // type uses the default special item prefab.
        switch (_competitionData.CompetitionsType)
        {
            case CompetitionsType.MonsterActiveDungeon:
                prefabName = "Competitions/MonsterCompetitionListItem";
                break;
            case CompetitionsType.KingdomMonstersWinners:
            case CompetitionsType.KingdomJarlsWinners:
                prefabName = "Competitions/Kingdom/KingdomCompetitionWinnerListItem";
                break;
            default:
                prefabName = "Competitions/SpecialCompetitionListItem";
                break;
        }

        // The item is resolved through IoCSetup with the data and the prefab path, matching the
        // SpecialCompetitionListItem constructor's arguments.
        _item = AddChild<SpecialCompetitionListItem>(IoCSetup.Resolve<SpecialCompetitionListItem>(_competitionData, prefabName));
    }

    public void Disable()
    {
        // Cleaning before dropping the reference lets a later Enable build a fresh item.
        if (_item != null)
            _item.Clean();

        _item = null;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        UIWidget.pivot = UIWidget.Pivot.TopLeft;
        Enable();
    }
}
