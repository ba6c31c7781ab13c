/*
 * Renders one ranked entry of a competition table and, when expanded, the rewards for that entry's
 * place. The CompetitionsType passed in decides whether the entry is a user or an alliance, and
 * _member is cast to UserCompetitionMemberData or AllianceCompetitionMemberData to match.
 * CreateControls fills name, kingdom text, rating, place and the top-three flag, and SetImages
 * adds the avatar or calls InitGerb with the alliance. Expand toggles the reward rows and asks the
 * parent to relayout, and the parent reads PreferableSize. That height is cached in _oldSize, so a
 * hidden entry keeps reporting its last measured size.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CompetitionRatingItemsList : RatingListItem
{
	protected readonly CompetitionMemberData _member;

	private readonly CompetitionData _competitionData;

	private readonly CompetitionsType _type;

	/// <summary>
	/// _oldSize holds the last measured height. It is remeasured only while the content is active
	/// in the hierarchy, or before the first measurement.
	/// </summary>
	protected Point _oldSize;

	private readonly Property<bool> _privateExpandedProperty = new Property<bool>();

	private readonly Property<bool> _privateClickIconEffectEnableProperty = new Property<bool>();

	public Property<bool> ExpandedProperty
	{
		get
		{
			return this._privateExpandedProperty;
		}
	}

	public bool Expanded
	{
		get
		{
			return this.ExpandedProperty.GetValue();
		}
		set
		{
			this.ExpandedProperty.SetValue(value);
		}
	}

	public Property<bool> ClickIconEffectEnableProperty
	{
		get
		{
			return this._privateClickIconEffectEnableProperty;
		}
	}

	public bool ClickIconEffectEnable
	{
		get
		{
			return this.ClickIconEffectEnableProperty.GetValue();
		}
		set
		{
			this.ClickIconEffectEnableProperty.SetValue(value);
		}
	}

	public override Transform ContentTransform
	{
		get
		{
			return base.Instance.transform.Find("Content/childs");
		}
	}

	public override Point PreferableSize
	{
		get
		{
			if (this.ContentTransform.gameObject.activeInHierarchy || this._oldSize == null)
			{
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.ContentTransform);
				// Height is the content's widget bounds rounded, plus 90, with width 0. For
				// example, content 210.4 tall gives 210 + 90 = 300.
				this._oldSize = new Point(0, Mathf.RoundToInt(bounds.size.y) + 90, 0);
			}
			return this._oldSize;
		}
	}

	public CompetitionRatingItemsList(CompetitionMemberData member, CompetitionData competitionData, CompetitionsType type) : base("Competitions/CompetitionRatingItemsList")
	{
		this._member = member;
		this._competitionData = competitionData;
		this._type = type;
	}

	public void Expand()
	{
		// The state flips before the rebuild, so UpdateElements sees the new value.
		this.Expanded = !this.Expanded;
		SoundManager.Instance.PlaySoundByName("kb_click_board", false, string.Empty);
		this.UpdateElements();
	}

	public override void ShowInfoClick()
	{
		// Clicks are ignored while Server.BasePlugin.IsWaitCommand is set.
		if (Server.BasePlugin.IsWaitCommand)
		{
			return;
		}
		switch (this._type)
		{
		case CompetitionsType.Users:
		{
			// A member whose runtime type does not match the competition type, or that has no
			// user, makes the click do nothing.
			UserCompetitionMemberData userCompetitionMemberData = this._member as UserCompetitionMemberData;
			if (userCompetitionMemberData == null || userCompetitionMemberData.User == null)
			{
				return;
			}
			this.ShowUserStatistics(userCompetitionMemberData.User.Id);
			break;
		}
		case CompetitionsType.Alliances:
		case CompetitionsType.AllianceRating:
		case CompetitionsType.WorldWarAlliances:
        {
			AllianceCompetitionMemberData allianceCompetitionMemberData = this._member as AllianceCompetitionMemberData;
			if (allianceCompetitionMemberData == null || allianceCompetitionMemberData.Alliance == null)
			{
				return;
			}
			base.ShowAlliancePanel(allianceCompetitionMemberData.Alliance.Id);
			break;
		}
		}
	}

	public void IconOnPressStart()
	{
		this.ClickIconEffectEnable = true;
	}

	public void IconOnPressEnd()
	{
		this.ClickIconEffectEnable = false;
	}

	protected virtual void SetInformationText(string kingdomName)
	{
		// Wraps the localized kingdom label and the kingdom name in NGUI colour markup, each
		// closed by "[-]"; subclasses may override the format.
		this.Information = "[553615]" + Language.DailyCompetitions_Dialog.KingdomN + "[-] [8E0802]" + kingdomName + "[-]";
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this.AddInfo();
	}

	private void AddAvatar()
	{
		switch (this._type)
		{
		case CompetitionsType.Users:
			// Competition types other than the four listed here add no avatar or emblem.
			this.InitAvatar((this._member as UserCompetitionMemberData).User.Photo);
			break;
		case CompetitionsType.Alliances:
		case CompetitionsType.AllianceRating:
		case CompetitionsType.WorldWarAlliances:
			this.InitGerb((this._member as AllianceCompetitionMemberData).Alliance);
			break;
		}
	}

	private void AddInfo()
	{
		string empty = string.Empty;
		string text = string.Empty;
		switch (this._type)
		{
		case CompetitionsType.Users:
		{
			UserCompetitionMemberData userCompetitionMemberData = this._member as UserCompetitionMemberData;
			// The kingdom is looked up by the z coordinate of the user's location; when no kingdom
			// has that id, the location name is shown instead.
			empty = (CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(userCompetitionMemberData.User.Location.Point.Z) ? CoreBase.Game.KingdomManager.KingdomsById[userCompetitionMemberData.User.Location.Point.Z].Name : userCompetitionMemberData.User.Location.Name);
			// The name is prefixed as "[TAG] Name" only when the user has an alliance with a
			// non-empty tag.
			if (userCompetitionMemberData.User.Alliance != null && userCompetitionMemberData.User.Alliance.Tag != string.Empty)
			{
				text = "[" + userCompetitionMemberData.User.Alliance.Tag + "] " + userCompetitionMemberData.User.Name;
			}
			else
			{
				text = userCompetitionMemberData.User.Name;
			}
			this.Selected = (userCompetitionMemberData.User.Id == CoreBase.Game.User.Id);
			break;
		}
		case CompetitionsType.Alliances:
		case CompetitionsType.AllianceRating:
		case CompetitionsType.WorldWarAlliances:
		{
			AllianceCompetitionMemberData allianceCompetitionMemberData = this._member as AllianceCompetitionMemberData;
			if (allianceCompetitionMemberData.Alliance.Leader != null)
			{
				// The kingdom comes from the leader's CityPhantom point when one exists, otherwise
				// from the leader's location. With no leader, the information text stays empty.
				int num = (allianceCompetitionMemberData.Alliance.Leader.CityPhantom != null) ? allianceCompetitionMemberData.Alliance.Leader.CityPhantom.Point.Z : allianceCompetitionMemberData.Alliance.Leader.Location.Point.Z;
				empty = (CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(num) ? CoreBase.Game.KingdomManager.KingdomsById[num].Name : allianceCompetitionMemberData.Alliance.Leader.Location.Name);
			}
			text = "[" + allianceCompetitionMemberData.Alliance.Tag + "] " + allianceCompetitionMemberData.Alliance.Name;
			this.Selected = (CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id == allianceCompetitionMemberData.Alliance.Id);
			break;
		}
		}
		this.SetInformationText(empty);
		this.Nickname = text;
		// Rating uses the same rounding as elsewhere; any place of 3 or less sets Top3.
		this.Rating = Helper.FormatNumberWithSeparator(Math.Round(this._member.Points), ",", false);
		this.PlaceValue = this._member.Place.ToString();
		this.Top3 = (this._member.Place <= 3);
	}

	private void UpdateElements()
	{
		// Collapsing removes all reward rows before the parent relayout.
		if (!this.Expanded)
		{
			base.CleanChilds();
		}
		else
		{
			// Winners are indexed by place, so place N reads entry N-1; for example, place 2 reads
			// list[1]. An empty list or a place beyond the list logs a warning and returns without
			// asking the parent to relayout.
			System.Collections.Generic.List<CompetitionWinnerData> list = this._competitionData.WinnersSortedByPlaces();
			if (list.Count == 0)
			{
				CoreBase.LogWarning("places count is 0");
				return;
			}
			if (list.Count < this._member.Place)
			{
				CoreBase.LogWarning(string.Concat(new object[]
				{
					"places count is ",
					list.Count,
					" member place is ",
					this._member.Place
				}));
				return;
			}
			ArrayData<PresentData> array = list[this._member.Place - 1].Presents;
			// A place with no presents also returns before the parent update.
			if (array == null)
			{
				return;
			}
			for (int i = 0; i < array.Count; i++)
			{
				// Each present becomes a CompetitionRatingItem, resolved through the IoC container
				// with the present as its constructor argument, and is appended at the end.
				CompetitionRatingItem item = IoCSetup.Resolve<CompetitionRatingItem>(new object[] { array[i] });
				base.AddChild<CompetitionRatingItem>(item, -1);
			}
		}
		// The parent relayouts so it picks up the new height from PreferableSize.
		base.Parent.Update();
	}

	protected override void SetImages()
	{
		// The avatar or emblem is added after the base images.
		base.SetImages();
		this.AddAvatar();
	}
}
