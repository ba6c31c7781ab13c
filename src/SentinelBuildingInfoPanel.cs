/*
 * Builds a captioned panel that lists watchtower upgrade bonuses as eleven tiles, each tied to a
 * range of watchtower levels. Subclasses supply the background and the spacing hooks.
 * CreateControls calls them in a fixed order: background top spacing, scroll creation, scroll top
 * spacing, header, before-items spacing, tiles, after-items spacing, and bottom spacing. Any hook
 * that uses AddChildToScroll works only after the scroll exists, so BackgroundTopSpacing must not
 * add to it.
 */
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Панель информации, который показывает за что отвечает конкретное здание.
/// </summary>
public abstract class SentinelBuildingInfoPanel : CaptionPanel
{
    private BackgroundControl _background;
    private Scroll _scroll;

    /// <summary>
    /// Called once in CreateControls; the returned control is added as this panel's child and hosts
    /// the scroll.
    /// </summary>
    protected abstract BackgroundControl CreateBackground();

    protected abstract void BackgroundTopSpacing(DynamicControl control);
    protected abstract void ScrollTopSpacing();
    protected abstract void BeforeItemsSpacing();

    protected SentinelBuildingInfoPanel()
    {
    }

    /// <summary>
    /// By default adds a spacing control of 1 at the end of the scroll.
    /// </summary>
    protected virtual void AfterItemsSpacing()
    {
        AddChildToScroll(new VBorderSpacingControl(1));
    }

    /// <summary>
    /// By default adds a spacing control of 15 to the background, after the scroll.
    /// </summary>
    protected virtual void BackgroundBottomSpacing()
    {
        _background.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(15));
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.WatchTower_Dialog.UpgradeBonus_WinName;

        _background = CreateBackground();
        AddChild(_background);
        BackgroundTopSpacing(_background);

        _scroll = _background.AddChild<Scroll>();

        ScrollTopSpacing();

        AddChildToScroll(new DynamicControl("SentinelBuildingInfo/SentinelInfoHeader"));

        BeforeItemsSpacing();

        AddItems();

        AfterItemsSpacing();

        BackgroundBottomSpacing();
    }

    /// <summary>
    /// Tile i uses bonus and level text at index i, starting at 1, and covers levels 2i−1 to 2i,
    /// e.g. tile 3 covers 5 to 6. The last tile covers level 21 alone.
    /// </summary>
    private void AddItems()
    {
        AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[1],
                                                      Language.WatchTower_Dialog.UpgradeBonus_LevelList[1], 1, 2));

        AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[2],
                                                      Language.WatchTower_Dialog.UpgradeBonus_LevelList[2], 3, 4));

        AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[3],
                                                      Language.WatchTower_Dialog.UpgradeBonus_LevelList[3], 5, 6));

        AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[4],
                                                      Language.WatchTower_Dialog.UpgradeBonus_LevelList[4], 7, 8));

        AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[5],
                                                      Language.WatchTower_Dialog.UpgradeBonus_LevelList[5], 9, 10));

        AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[6],
                                                      Language.WatchTower_Dialog.UpgradeBonus_LevelList[6], 11, 12));

        AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[7],
                                                      Language.WatchTower_Dialog.UpgradeBonus_LevelList[7], 13, 14));

        AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[8],
                                                      Language.WatchTower_Dialog.UpgradeBonus_LevelList[8], 15, 16));

        AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[9],
                                                      Language.WatchTower_Dialog.UpgradeBonus_LevelList[9], 17, 18));

        AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[10],
                                                      Language.WatchTower_Dialog.UpgradeBonus_LevelList[10], 19, 20));

        AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[11],
                                                      Language.WatchTower_Dialog.UpgradeBonus_LevelList[11], 21, 21));
    }

    private void UpdateItems()
    {

    }

    /// <summary>
    /// Position -1 is passed through unchanged when not given.
    /// </summary>
    protected void AddChildToScroll(DynamicControl control, int beforePosition = -1)
    {
        _scroll.AddChild(control, beforePosition);
    }
}
