/*
 * Shows one bank proposal in detail, read from the "proposal" entry of Data. The proposal type
 * picks a prefab, and a BankOfferInDetailExtended is resolved with that prefab, added and
 * initialized. The dialog then subscribes to BankManager.Changed, and the first change shows an
 * alert whose close action steps back two panels. Clean removes the subscription.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System;
using UnityEngine;

public class BankFullPresentsListDialog : CaptionPanel
{
	protected ProposalData ProposalData;

	private bool _alertIsShown;

	protected BankOfferInDetailExtended Offer;

	protected override void CreateControls()
	{
		base.CreateControls();
		this.AddTopBorder();
		this.AddBackground();
		this.ProposalData = this.Data.Get<ProposalData>("proposal");
		// An invalid proposal raises the alert, but the dialog is still built.
		if (!this.ProposalData.IsValid)
		{
			this.ShowAlert();
		}
		base.Caption = Language.Bank_Dialog.Connected_Win_Name_LucrativeOffer;
		string prefabByType = this.GetPrefabByType();
		// An unknown type returns before any offer is created and before the Changed subscription,
		// so Offer stays null.
		if (prefabByType.Length == 0)
		{
			return;
		}
		this.Offer = IoCSetup.Resolve<BankOfferInDetailExtended>(new object[3] { this.ProposalData, base.PreferableSize, prefabByType });
		this.AddOffer();
		this.Offer.Initialize();
		CoreBase.Game.BankManager.Changed += BankChangedHandler;
	}

	protected virtual string GetPrefabByType()
	{
		string empty = string.Empty;
		if (this.ProposalData.Type == ProposalType.Shaman)
		{
			return "BankPanel/EventTriggerOffer/BankEventTriggerOfferItemInDetailExtended";
		}
		if (this.ProposalData.Type == ProposalType.Trigger)
		{
			// A Trigger proposal with a Proposal value of 0 uses the free-offer prefab.
			return (this.ProposalData.Proposal == 0f) ? "BankPanel/TriggerOffer/BankTriggerFreeOfferInDetailExtended" : "BankPanel/TriggerOffer/BankTriggerOfferItemInDetailExtended";
		}
		if (this.ProposalData.Type == ProposalType.PremiumOffer)
		{
			return "BankPanel/SpecialOffer/BankSpecialOfferItemInDetailExtended";
		}
		if (this.ProposalData.Type == ProposalType.PackageOffer)
		{
			return "BankPanel/PackageOffer/BankPackageOfferItemInDetailExtended";
		}
		return empty;
	}

	protected virtual void AddTopBorder()
	{
	}

	protected virtual void AddBackground()
	{
	}

	protected virtual void AddOffer()
	{
		this.AddChild(this.Offer);
	}

	public override bool Back()
	{
		// A closed dialog returns false without forwarding Back to the offer.
		if (this.Data.IsClose)
		{
			return false;
		}
		if (this.Offer != null)
		{
			this.Offer.Back();
		}
		return base.Back();
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.BankManager.Changed -= BankChangedHandler;
	}

	private void ShowAlert()
	{
		// Guards against a second alert when the invalid-proposal path and a bank change both
		// fire.
		if (this._alertIsShown)
		{
			return;
		}
		this._alertIsShown = true;
		PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ProposalBankHasBeenUpdatedNecessaryToReturnToMenuOfBank, delegate
		{
			PanelManager.Back();
			PanelManager.Back();
		}, Language.Common.Close);
	}

	private void BankChangedHandler()
	{
		// Unsubscribes on the first change, so later bank updates do not reach this handler again.
		CoreBase.Game.BankManager.Changed -= BankChangedHandler;
		this.ShowAlert();
	}
}
