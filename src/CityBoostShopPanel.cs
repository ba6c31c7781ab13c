/*
 * Panel that lists city skin items in a CitySkinsScroll inside a background with top and bottom
 * spacing. Using an item that is not paid with money sends a UseItem request for the current city.
 * When the server's waiting signal ends, the list is refilled.
 */
using Braredex.Vikings.Server.API;
using Scripts;


public class CityBoostShopPanel : CaptionPanel
{
    private CitySkinsScroll _scroll;
    private ActiveSkinBoostItem _activeItem;

    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.Common.CitySkinCaption;

        var bg = AddTopBorder();

        _scroll = new CitySkinsScroll(UseClickHandler);

        bg.AddChild(_scroll);

        AddBottomBorder(bg);

        FillList();
    }

    /// <summary>
    /// Virtual so subclasses can change the border; the returned background holds the scroll.
    /// </summary>
    protected virtual DynamicControl AddTopBorder()
    {
        var bg = AddChild(new BackgroundControl());

        bg.AddChild(new VBorderSpacingControl(16));
        return bg;
    }

    protected virtual void AddBottomBorder(DynamicControl bg)
    {
        bg.AddChild(new VBottomBorderSpacingControl(12));
    }

    void FillList()
    {
        _scroll.UpdateItems();
    }

    void UseClickHandler(BaseItem.UseItemData data)
    {
        // Only non-money use sends the request and marks the result, but the waiting handler is
        // attached in both cases.
        if (data.Money == false)
        {
            SoundManager.Instance.PlaySoundByName("apply_subject", string.Empty);

            CoreBase.Server.Item.UseItem(CoreBase.Game.User.CurrentCityId, data.Item.Id, data.Count);
            data.Result = true;
        }

        Server.BasePlugin.Waiting += WaitUseCommandHandler;
    }

    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        // The start signal is ignored; any later signal detaches the handler, and only End
        // refreshes the list.
        if (command == CommandWaitingType.Start)
            return;

        Server.BasePlugin.Waiting -= WaitUseCommandHandler;

        if (command != CommandWaitingType.End)
            return;

        FillList();
    }
}
