
/*
 * Shows the speed-up panel for a march. Besides the usual speed-up block it builds two hidden
 * alternate views, one for mining and one for fighting. The block's DirectionEvent then picks
 * which of the three views is visible. The time shown comes from the march record for the stored
 * city and queue key, and it reads zero once the record is missing. Speed-up items are limited to
 * the march speed-up type set in the constructor. The information button on the mining view opens
 * the command center panel for the same city.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;

public class MarchSpeedupPanel : SpeedupPanel
{
    private DynamicControl _mining;
    private DynamicControl _fighting;

    public MarchSpeedupPanel()
    {
        // This narrows the offered items to march speed-ups.
        ItemType = ItemType.MarchSpeedup;
    }

    protected override float RemainingTime
    {
        get
        {
            Data.MarchData march = DataHelper.GetMarchData(Data.CityId, Data.QueueKey);
            return march != null ? march.RemainingTime : 0f;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        CoreBase.Server.March.SuccessSpeedUp += MarchSuccessSpeedUp;
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Server.March.SuccessSpeedUp -= MarchSuccessSpeedUp;
    }

    private void MarchSuccessSpeedUp(UpdateTypes type, Data.MarchEventData data)
    {
        UpdateScroll();
    }

    protected override SpeedupBlock AddSpeedupBlock()
    {
        // The alternate views must exist before the block is created, because the block's
        // direction events set their Visible flags.
        CreateMiningControl();
        CreateFightingControl();

        var block = new MarchSpeedupBlock();
        // The handler is attached before the block joins the background, so direction changes
        // reported after this point switch the views.
        block.DirectionEvent += DirectionEventHandler;
        _background.AddChild(block);

        return block;
    }

    private void CreateMiningControl()
    {
        _mining = new BackgroundControl();
        _mining.Visible = false;
        // The view is added to the panel directly, not to _background, so hiding _background does
        // not hide it.
        AddChild(_mining);
        VerticalLayout layout = _mining.AddChild(new VerticalLayout());

        TextWithOrnamentAndButton controlText = GetCreateMiningControlText();

        controlText.Clicked += InformationButtonClickHandler;

        layout.AddChild(controlText);
    }

    /// <summary>
    /// This is virtual so that a derived panel can supply different text or button content for the
    /// mining view.
    /// </summary>
    protected virtual TextWithOrnamentAndButton GetCreateMiningControlText()
    {
        return new TextWithOrnamentAndButton(
            Language.SpeedUpProcess_Dialog.YourTroopCapturedLocation + "\n" + Language.SpeedUpProcess_Dialog.CollectingResourcesInProgress, Language.Common.Information);
    }

    private void CreateFightingControl()
    {
        _fighting = new BackgroundControl();
        _fighting.Visible = false;
        AddChild(_fighting);
        VerticalLayout layout = _fighting.AddChild(new VerticalLayout());

        var controlText = new TextWithOrnament(Language.InvadersReport_Dialog.HeroFigthWithInvaders, "[838181]", "Common/TextWithOrnament30Font");

        layout.AddChild(controlText);
    }

    protected override void UseClickHandler(BaseItem.UseItemData data)
    {
        SoundManager.Instance.PlaySoundByName("acceleration", string.Empty);
        // Unlike the other speed-up requests, no item count is passed here.
        CoreBase.Server.March.Speedup(Data.CityId, Data.QueueKey, data.Item.Id, data.Money);
        data.Result = true;
    }

    /// <summary>
    /// Only one of the three views is visible at a time. Attack, Siege and Return show the speed-up
    /// block, Mining and Bringback show the mining view, and Fighting shows the fighting view. Any
    /// other direction leaves the visibility as it was.
    /// </summary>
    private void DirectionEventHandler(MarchDirection direction)
    {
        switch (direction)
        {
            case MarchDirection.Attack:
            case MarchDirection.Siege:
            case MarchDirection.Return:
                _background.Visible = true;
                _mining.Visible = _fighting.Visible = false;
                break;
            case MarchDirection.Mining:
            case MarchDirection.Bringback:
                _background.Visible = _fighting.Visible = false;
                _mining.Visible = true;
                break;
            case MarchDirection.Fighting:
                _background.Visible = _mining.Visible = false;
                _fighting.Visible = true;
                break;
        }
    }

    private void InformationButtonClickHandler()
    {
        // Without a command center in the stored city, the click only logs a warning and opens
        // nothing.
        Data.BuildingData building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.CommandCenter, Data.CityId);

        if (building == null)
        {
            CoreBase.LogWarning("No CommandCenter found");
            return;
        }

        PanelManager.OpenBuildingPanel(building, 3, -1, -1f);
    }
}
