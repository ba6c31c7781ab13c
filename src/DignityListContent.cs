/*
 * Shows a list of dignities in one of two modes chosen at construction. The constructor subscribes
 * to the matching server event, and Clean must remove that subscription. CreateControls builds the
 * info text, spacing and scroll, then sends the request, so the reply handler always finds a
 * scroll. In full mode every dictionary dignity is shown with its server record and cannot be
 * selected. Otherwise only dignities the server returned are listed. Selecting one opens an alert
 * for the "selectedUser" in Data. Confirming sends SetDignity, plays a sound and goes back two
 * panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using DictionaryInfo;
using EZData;
using NGUI.Meshing;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class DignityListContent : DynamicControl
{
	private Scroll _scroll;
	private NoBlock _noBlock;
	/// <summary>
	/// True for the all-dignities view; it picks the event, the request, the info text and how
	/// replies are rendered.
	/// </summary>
	private bool _fullList;
	private WonderDignityTabInfo _infoControl;

	public DignityListContent(bool fullList = true) : base(null)
	{
		this.IsFlexibleHeight = true;
		this._fullList = fullList;

		// Subscribing here, before CreateControls sends the request, means the first reply cannot
		// be missed.
		if(this._fullList)
			CoreBase.Server.Alliance.AddAllDignities += this.DignityAddHandler;
		else
			CoreBase.Server.Alliance.AddUnusedDignities += this.DignityAddHandler;
	}

	public override void Clean()
	{
		if(this._fullList)
			CoreBase.Server.Alliance.AddAllDignities -= this.DignityAddHandler;
		else
			CoreBase.Server.Alliance.AddUnusedDignities -= this.DignityAddHandler;

		base.Clean();
	}

	protected virtual void AddTopSpacing() { this.AddChild(new VBorderSpacingControl(5)); }
	protected virtual void AddBottomSpacing() { this.AddChild(new VBorderSpacingControl(8)); }

	protected override void CreateControls()
	{
		base.CreateControls();

		this._infoControl = IoCSetup.Resolve<WonderDignityTabInfo>();
		this._infoControl.Info = this._fullList ? Language.PlaceOfPower_Title_Dialog.HereAreListedAllTitlesThatKingCanAppointAndJarlsWhichTheyAreAssigned : Language.PlaceOfPower_Title_Dialog.ItIistsAllAvailableTitlesThatYouCanAssignToSelectedJarl;
		this.AddChild(this._infoControl);

		this.AddTopSpacing();

		this.AddChild(this._scroll = new Scroll());

		this.AddBottomSpacing();

		// The full request takes the Z coordinate of this control's world location point; the
		// unused request takes no argument.
		if(this._fullList)
			CoreBase.Server.Alliance.RequestAllDignities(this.Data.WorldLocation.Point.Z);
		else
			CoreBase.Server.Alliance.RequestUnusedDignities();
	}

	/// <summary>
	/// Each reply rebuilds the scroll from scratch, so repeated replies replace the items rather
	/// than adding to them.
	/// </summary>
	private void DignityAddHandler(DignityInfoEventData dignityInfo)
	{
		if(this._scroll != null)
			this._scroll.CleanChilds();

		if(this._fullList)
		{
			foreach(KeyValuePair<DignityId, Dignity> dignity in CoreBase.Game.Dictionary.Dignities)
			{
				// Single needs exactly one server entry per dictionary dignity and throws if there
				// are none or more than one.
				this._scroll.AddChild(IoCSetup.Resolve<DignityListItem>(dignity.Value, dignityInfo.List.Single(dig => dig.DignityId == dignity.Value.Id), this._fullList));
			}
		}
		else
		{
			// An empty unused list replaces the scroll and info text with a NoBlock message. A
			// non-empty list reverses this, so the two views swap on later replies.
			if(dignityInfo.List.Count == 0)
			{
				if(this._scroll != null)
				{
					this._scroll.Clean();
					this.RemoveChild(this._scroll);
					this._scroll = null;
				}

				this._infoControl.Visible = false;

				if(this._noBlock == null)
					this.AddChild(this._noBlock = new NoBlock(Language.PlaceOfPower_Title_Dialog.YouHaveAlreadyAssignedAllAvailableTitles));

				this._noBlock.IsFlexibleHeight = true;
			}
			else
			{
				if(this._noBlock != null)
				{
					this.RemoveChild(this._noBlock);
					this._noBlock = null;
				}

				this._infoControl.Visible = true;

				if(this._scroll == null)
					this.AddChild(this._scroll = new Scroll());
			}

			// When the list is empty every dignity is skipped here, so the scroll, now null, is
			// never used.
			foreach(KeyValuePair<DignityId, Dignity> dignity in CoreBase.Game.Dictionary.Dignities)
			{
				if(dignityInfo.List.Count(dig => dig.DignityId == dignity.Value.Id) <= 0)
					continue;

				DignityListItem item = IoCSetup.Resolve<DignityListItem>(dignity.Value, null, false);
				item.OnSelect += this.ItemSelectHandler;
				this._scroll.AddChild(item);
			}
		}

		this.Update();
	}

	/// <summary>
	/// The dignity's first boost alone picks the sound: negative if it is one of these boost types,
	/// positive otherwise.
	/// </summary>
	private void ItemSelectHandler(DignityId dignityId)
	{
		List<BoostType> negativeBoosts = new List<BoostType>
			{
				BoostType.WonderDignityGreatBerli,
				BoostType.WonderDignityGreatHild,
				BoostType.WonderDignityGreatKara,
				BoostType.WonderDignityGreatOzur,
				BoostType.WonderDignityGreatOla,
				BoostType.WonderDignityGreatTyra,
				BoostType.WonderDignityGreatVar,
				BoostType.WonderDignityGreatGrim
			};

		PanelManager.OpenDignityAlert(this.Data.Get<UserData>("selectedUser"), dignityId, () =>
			{
				CoreBase.Server.Alliance.SetDignity(this.Data.Get<UserData>("selectedUser").Id, dignityId);

				foreach(KeyValuePair<DignityId, Dignity> dignity in CoreBase.Game.Dictionary.Dignities)
				{
					if(dignity.Value.Id != dignityId)
						continue;

					foreach(KeyValuePair<BoostType, VipLevelBoostData> boost in dignity.Value.Boosts)
					{
						SoundManager.Instance.PlaySoundByName(negativeBoosts.Contains(boost.Key) ? "negative_repute" : "positive_repute", string.Empty);
						// Two Back calls close two panels after confirming; a dignity without
						// boosts plays no sound and closes neither.
						PanelManager.Back();
						PanelManager.Back();
						break;
					}

					break;
				}
			},
			PanelManager.Back
		);
	}
}
