/*
 * Lists every dictionary item of type SecondResearcher in a scroll inside a background frame and
 * lets the player use one. Using an item sends a request to the server and subscribes to the
 * plugin's Waiting event; once that event reports End, the panel goes back. Items marked
 * OnlyIfExists are shown only if the user already owns them.
 */
using System.Collections.Generic;
using System.Linq;

using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;

public class HireSecondResearcherPanel : CaptionPanel
{
    private Scroll _scroll;
    
    public HireSecondResearcherPanel()
    {
	}

    /// <summary>
    /// Virtual so subclasses can change the top spacing; by default it adds a 16-unit spacer.
    /// </summary>
    protected virtual void AddTopBorder(DynamicControl bg)
    {
		bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16), -1);
	}
	
    protected override void CreateControls()
    {
		base.CreateControls();
        Caption = Language.Items_Store_Dialog.Connected_Win_Name_Prophet;
		BackgroundControl backgroundControl = this.AddChild<BackgroundControl>(new BackgroundControl(), -1);
		this.AddTopBorder(backgroundControl);
		// The scroll is placed between the top and bottom spacers and is filled by FillList.
		this._scroll = backgroundControl.AddChild<Scroll>();
		backgroundControl.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12), -1);
		this.FillList();
	}

    private void FillList()
    {
        // While a buyable item is waiting to be used, the list is left unchanged.
        if (BuyableItem.WaitingForUse)
        {
            return;
        }

        this._scroll.CleanChilds();
        
        foreach (var mainItem in CoreBase.Game.Dictionary.Items)
        {
            if (mainItem.Value.Type != ItemType.SecondResearcher)
            {
                continue;
            }

            // OnlyIfExists items are listed only when the user's Items contain their id.
            if (mainItem.Value.AccessType == ItemAccessTypes.OnlyIfExists && !CoreBase.Game.User.Items.ContainsKey(mainItem.Value.Id))
            {
                continue;
            }

            ResourceItem resourceItem = new ResourceItem("GameItem");
            resourceItem.SetItem(mainItem.Value);
            resourceItem.UseClick += new ParameterHandler<BaseItem.UseItemData>(this.UseClickHandler);
            this._scroll.AddChild<ResourceItem>(resourceItem, -1);
        }

        this._scroll.Update();
    }

    private void UseClickHandler(BaseItem.UseItemData data)
    {
        // Money clicks send no request from this panel; only item use does.
        if (data.Money)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("apply_subject", string.Empty);

        CoreBase.Server.Item.UseItem(this.Data.CityId, data.Item.Id, data.Count);
        data.Result = true;
        Server.BasePlugin.Waiting += new Parameter3Handler<string, CommandWaitingType, int>(this.WaitUseCommandHandler);
    }
    
    /// <summary>
    /// NoWaiting notifications are ignored and keep the subscription; any other state unsubscribes,
    /// and only End closes the panel.
    /// </summary>
    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        if (command == CommandWaitingType.NoWaiting)
        {
            return;
        }

        Server.BasePlugin.Waiting -= new Parameter3Handler<string, CommandWaitingType, int>(this.WaitUseCommandHandler);

        if (command != CommandWaitingType.End)
        {
            return;
        }
        PanelManager.Back();
	}
}
