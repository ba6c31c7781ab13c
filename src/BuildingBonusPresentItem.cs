/*
 * Shows one present that a building level grants, as a bonus block. On refresh, only item presents
 * are filled: the item is looked up by id in the game dictionary, and its count, localized name
 * and a fixed chest icon are set.
 */
using System.Collections.Generic;

/// <summary>
/// Блок награды здания
/// </summary>
public class BuildingBonusPresentItem : BonusBlockItem
{
    private DictionaryInfo.BuildingLevelPresent _present;

    public BuildingBonusPresentItem(DictionaryInfo.BuildingLevelPresent present)
    {
        _present = present;
        BottomLineVisible = true;
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        // Data is not read below, but its absence still stops the refresh.
        if (Data == null) return;

        // Present types other than Item leave the block as the base refresh left it.
        switch (_present.Type)
        {
            case Braredex.Vikings.Server.API.Dictionary.PresentType.Item:
                DictionaryInfo.Item item = CoreBase.Game.Dictionary.Items[_present.ItemId];

                // Only the count is shown, with no next value and the None value type. The last
                // argument is passed as true, as BuildingBonusItem does for its Item bonus.
                CurrentBonusValue = GetStringByValueType(_present.Count, 0, BonusValueType.None, false, true);

                BonusText = Language.Items.Name[item.Id];
                BonusIconName = "icon_58_sunduk";
                break;
        }
    }
}
