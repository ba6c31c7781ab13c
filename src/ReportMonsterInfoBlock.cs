/*
 * Shows a monster's state in a battle report. CreateControls fills the bound properties (name,
 * level, icon, life text, two bar values, coordinate text) from the monster record and the mail.
 * PreferableSize picks the block height from the same damage percentage. The info button asks the
 * kingdom manager for location data at the mail's point, and the answer comes back through
 * KingdomLocationsUpdateEvent, which CreateControls subscribes and Clean unsubscribes. The
 * _isInfoClicked flag links request and reply: it blocks repeat requests and makes the handler
 * ignore updates this block did not ask for.
 */
using EZData;
using UnityEngine;

public class ReportMonsterInfoBlock : ReportMailBattlePartyBlock
{
	public ReportMonsterInfoBlock(bool attacker, string prefabName = "ReportMonsterInfoBlock") : base(attacker, prefabName) {}

	/// <summary>
	/// Height of the "Message" child, measured in PreferableSize and set only when the damage
	/// percentage is zero.
	/// </summary>
	private int _messageHeight;

	private readonly Property<string> _privateMonsterNameProperty = new Property<string>();
	public Property<string> MonsterNameProperty { get { return _privateMonsterNameProperty; } }
	public string MonsterName { get { return MonsterNameProperty.GetValue(); } set { MonsterNameProperty.SetValue(value); } }

	private readonly Property<int> _privateMonsterLevelProperty = new Property<int>();
	public Property<int> MonsterLevelProperty { get { return _privateMonsterLevelProperty; } }
	public int MonsterLevel { get { return MonsterLevelProperty.GetValue(); } set { MonsterLevelProperty.SetValue(value); } }

	private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
	public Property<Texture2D> IconProperty { get { return _privateIconProperty; } }
	public Texture2D Icon { get { return IconProperty.GetValue(); } set { IconProperty.SetValue(value); } }
	
	private readonly Property<string> _privateLifeLabelProperty = new Property<string>();
	public Property<string> LifeLabelProperty { get { return _privateLifeLabelProperty; } }
	public string LifeLabel { get { return LifeLabelProperty.GetValue(); } set { LifeLabelProperty.SetValue(value); } }

	private readonly Property<string> _privateLifeValueProperty = new Property<string>();
	public Property<string> LifeValueProperty { get { return _privateLifeValueProperty; } }
	public string LifeValue { get { return LifeValueProperty.GetValue(); } set { LifeValueProperty.SetValue(value); } }

	private readonly Property<float> _privateScrollValueFirstProperty = new Property<float>();
	public Property<float> ScrollValueFirstProperty { get { return _privateScrollValueFirstProperty; } }
	public float ScrollValueFirst { get { return ScrollValueFirstProperty.GetValue(); } set { ScrollValueFirstProperty.SetValue(value); } }

	private readonly Property<float> _privateScrollValueSecondProperty = new Property<float>();
	public Property<float> ScrollValueSecondProperty { get { return _privateScrollValueSecondProperty; } }
	public float ScrollValueSecond { get { return ScrollValueSecondProperty.GetValue(); } set { ScrollValueSecondProperty.SetValue(value); } }

	private readonly Property<bool> _privateShowMessageProperty = new Property<bool>();
	public Property<bool> ShowMessageProperty { get { return _privateShowMessageProperty; } }
	public bool ShowMessage { get { return ShowMessageProperty.GetValue(); } set { ShowMessageProperty.SetValue(value); } }

	private readonly Property<string> _privateGotoMonsterTextProperty = new Property<string>();
	public Property<string> GotoMonsterTextProperty { get { return _privateGotoMonsterTextProperty; } }
	public string GotoMonsterText { get { return GotoMonsterTextProperty.GetValue(); } set { GotoMonsterTextProperty.SetValue(value); } }

	private readonly Property<string> _privateInfoBtnTextProperty = new Property<string>();
	public Property<string> InfoBtnTextProperty { get { return _privateInfoBtnTextProperty; } }
	public string InfoBtnText { get { return InfoBtnTextProperty.GetValue(); } set { InfoBtnTextProperty.SetValue(value); } }

	private readonly Property<Vector2> _privateInfoBlockPositionProperty = new Property<Vector2>();
	public Property<Vector2> InfoBlockPositionProperty { get { return _privateInfoBlockPositionProperty; } }
	public Vector2 InfoBlockPosition { get { return InfoBlockPositionProperty.GetValue(); } set { InfoBlockPositionProperty.SetValue(value); } }

	/// <summary>
	/// Copies the monster's dictionary data and current health into PanelData under fixed keys,
	/// then opens MonsterDetailsPanel with it.
	/// </summary>
	public void DetailBtnClick()
	{
		var panelData = new PanelData();
		panelData.Set("names", Monster.DictionaryInfo.Names);
		panelData.Set("descriptions", Monster.DictionaryInfo.Descriptions);
		panelData.Set("level", Monster.DictionaryInfo.Level);
		panelData.Set("iconUrl", Monster.DictionaryInfo.PreviewUrl);
		panelData.Set("MonsterHealth", Monster.MonsterHealth);
		panelData.Set("MaxHealth", Monster.DictionaryInfo.MaxHealth);
		
		PanelManager.Instance.OpenPanel(typeof(MonsterDetailsPanel), panelData, -1);
	}

	public void GotoMonsterClick()
	{
	}

	/// <summary>
	/// True while a location request from this block is pending; cleared by the alert path, by the
	/// world location dialog becoming active, or by CreateControls.
	/// </summary>
	private bool _isInfoClicked = false;
	public void MonsterInfoBtnClick()
	{
		// Ignores further clicks until the pending request ends, so only one request is sent.
		if (_isInfoClicked)
		{
			return;
		}

		// Locks the waiting indicator visible until the reply handler unlocks and hides it.
		Ngui.gui.Waiting.IsVisibleLocked = true;
		Ngui.gui.Waiting.Visible = true;
		Game.KingdomManager.GetLocationData(Mail.User.Location.Point.X, Mail.User.Location.Point.Y);
		_isInfoClicked = true;
	}

	/// <summary>
	/// Runs for every kingdom location update and returns early unless this block asked. It matches
	/// a monster location by X and Y only, not Z. A match opens the world location dialog and
	/// leaves the flag for PanelOpenedHandler to clear; with no match an alert is shown and the
	/// flag is cleared at once.
	/// </summary>
	private void MonsterLocationDataRecieved(Data.KingdomsLocationData data)
	{
		if (!_isInfoClicked)
		{
			return;
		}

		Ngui.gui.Waiting.IsVisibleLocked = false;
		Ngui.gui.Waiting.Visible = false;
		
		for( int i = 0; i < data.Locations.Count; i++)
		{
			var locationData = data.Locations[i];
			
			if (locationData.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.Monster && Mail.User.Location.Point.X == locationData.Point.X && Mail.User.Location.Point.Y == locationData.Point.Y)
			{
				PanelManager.ShowWorldLocationDialog(new Data.WorldLocationData(locationData.Point,locationData,0), locationData.Point );
				PanelManager.Instance.PanelOpened += PanelOpenedHandler;
				return;
			}
		}
		
		// If the user's current city has the same kingdom id as the point's Z, the monster is
		// reported as already killed; otherwise it is reported as being in another kingdom.
		PanelManager.OpenAlertDialog(Language.Message.Attention, (Game.User.CurrentCity.KingdomId == Mail.User.Location.Point.Z)? Language.Message.InvaderHasAlreadyBeenKilled : Language.Message.InvaderInAnotherKingdomActionImpossible, PanelManager.Back, Language.Common.Close);
		_isInfoClicked = false;
	}

	private void PanelOpenedHandler(DynamicControl panel)
	{
		// Unsubscribes on the first opened panel, whichever it is.
		PanelManager.Instance.PanelOpened -= PanelOpenedHandler;

		if (PanelManager.Instance.ActivePanel is WorldLocationDialog)
		{
			_isInfoClicked = false;
		}
	}
	
 	public void OnPressStart()
    {
		ClickEffectEnable = true;
    }
	
	public void OnPressEnd()
	{
		ClickEffectEnable = false;
	}

	/// <summary>
	/// Returns the base size when there is no hero. At zero damage percent the message is shown, so
	/// its height plus 120 goes to the size controller and the base size is used. Otherwise the
	/// size is BaseWidth wide and 632 high if the hero received XP, 612 if not.
	/// </summary>
	public override Point PreferableSize 
	{
		get 
		{
			if(Monster.Attacker.Hero == null)
				return base.PreferableSize;

			// Must match the formula in CreateControls, or the shown message and the reserved
			// height disagree. The smaller of damage and health counts: with MonsterHealth 400 and
			// Damage 500, 400 is used.
			var percentFirst = (Monster.Damage > Monster.MonsterHealth) ? System.Math.Ceiling(Monster.MonsterHealth/Monster.DictionaryInfo.MaxHealth*100f) : System.Math.Ceiling(Monster.Damage/Monster.DictionaryInfo.MaxHealth*100f);
			if(percentFirst > 100) percentFirst = 100;
			
			if(percentFirst == 0)
			{
				var messageObj = Instance.transform.Find("Message");
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(messageObj);
				_messageHeight = (int)bounds.size.y;
				_preferableSizeController.SetParameter("messageHeight", _messageHeight + 120);
				return base.PreferableSize;
			}

			if (Monster.Attacker.Hero.ReceiveXp > 0)
				return new Point(BaseWidth, 632, 0);

			return new Point(BaseWidth, 612, 0);
		}
	}

	public virtual int BaseWidth
	{
		get { return 368; }
	}
	
	protected virtual Vector2 InfoBlockTopPoistion
	{
		get { return new Vector2(0, 60); }
	}
	
	/// <summary>
	/// Removes the handler CreateControls added, so a cleaned block gets no more location updates.
	/// </summary>
	public override void Clean()
	{
		CoreBase.Server.Kingdom.KingdomLocationsUpdateEvent -= MonsterLocationDataRecieved;
		base.Clean();
	}
	
	protected override void CreateControls()
	{
		base.CreateControls();
		CoreBase.Server.Kingdom.KingdomLocationsUpdateEvent += MonsterLocationDataRecieved;
		ActionText = Language.ReportsMoreDetailed_Dialogs.Defended;
		// Falls back to an empty name when there is no entry for the current language.
		MonsterName = (Monster.DictionaryInfo.Names.ContainsKey(LanguageInitializer.currentLang)) ? Monster.DictionaryInfo.Names[LanguageInitializer.currentLang] : string.Empty;
		MonsterLevel = Monster.DictionaryInfo.Level;
		SetImage(IconProperty, Monster.DictionaryInfo.PreviewUrl, false);
		_isInfoClicked = false;
		
		// Health left after the fight, clamped at 0: with MonsterHealth 400 and Damage 500 it is
		// 0; with Damage 100 it is 300.
		double healthLeft = Monster.MonsterHealth - Monster.Damage;
		double healthOld = Monster.MonsterHealth;
		if (healthLeft < 0) healthLeft = 0;
		
		var percentFirst = (Monster.Damage > Monster.MonsterHealth) ? System.Math.Ceiling(Monster.MonsterHealth/Monster.DictionaryInfo.MaxHealth*100f) : System.Math.Ceiling(Monster.Damage/Monster.DictionaryInfo.MaxHealth*100f);
		if(percentFirst > 100) percentFirst = 100;
		
		// Zero percent means no damage counted. The block then shows a message and sits at y 40
		// instead of the overridable top position.
		if(percentFirst == 0)
		{
			ShowMessage = true;
			Message = Language.InvadersReport_Dialog.HeroNotEnoughSkillsToHitInvaders;
			InfoBlockPosition = new Vector2(0,40);
		}
		else
		{
			InfoBlockPosition = InfoBlockTopPoistion;
		}
		LifeLabel = Language.InvadersReport_Dialog.Life;
		// The minus sign goes before the damage part only when some damage percent counted.
		var prefix = (percentFirst > 0) ? "-" : string.Empty;
		// {0} is remaining health as a percent of max and {1} is damage as a percent, both rounded
		// to 2 places; with MaxHealth 1000 and 300 left, {0} is 30.
		LifeValue = (healthLeft > 0) ? 
			string.Format(GetHpFormat(prefix), System.Math.Round((healthLeft/Monster.DictionaryInfo.MaxHealth)*100f, 2), System.Math.Round((Monster.Damage/Monster.DictionaryInfo.MaxHealth)*100f, 2)) : 
			string.Format(GetHpFormat(prefix), 0, System.Math.Round((Monster.Damage/Monster.DictionaryInfo.MaxHealth)*100f, 2));
		
		// Bar fractions of max health after and before the fight; with 400 of 1000 before and
		// nothing left, they are 0 and 0.4.
		ScrollValueFirst = (float)(healthLeft/Monster.DictionaryInfo.MaxHealth);
		ScrollValueSecond = (float)(healthOld/Monster.DictionaryInfo.MaxHealth);
		InfoBtnText = Language.Common.Info;

		// Only captured and failed lair mails set the coordinate text. A failed one uses the mail
		// user's point if that user's location is a lair, else the MonsterFail defender's point.
		if (Mail.Type == Braredex.Vikings.Server.API.MailType.MonsterLairCaptured)
		{
			GotoMonsterText = Helper.CoordToUIString(Mail.User.Location.Point, true);
		}
		else if (Mail.Type == Braredex.Vikings.Server.API.MailType.MonsterLairFailed)
		{
			if (Mail.User != null && Mail.User.Location.IsMonsterLair)
			{
				GotoMonsterText = Helper.CoordToUIString(Mail.User.Location.Point, true);
			}
			else
			{
				GotoMonsterText = Helper.CoordToUIString(Mail.MonsterFail.Defender.User.Location.Point, true);
			}
		}
	}
	
	/// <summary>
	/// Wraps the {0} and {1} placeholders in Helper.FormatPercent and NGUI colour tags, putting the
	/// prefix inside the parentheses before {1}; subclasses may override it.
	/// </summary>
	protected virtual string GetHpFormat(string prefix)
	{
		return "[FFBD30]" + Helper.FormatPercent("{0}") +  "[-][FE0025] ("+prefix+"" + Helper.FormatPercent("{1}") + ")[-]";
	}
}
