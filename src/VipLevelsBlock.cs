/// <summary>
/// Shows the player's VIP progress on a fifteen-level track and offers two buttons that open other
/// panels. CreateControls fills the fixed captions and the stop labels, then calls UpdateBlock.
/// UpdateBlock reads the user's VIP level, points and status from CoreBase.Game and writes each
/// progress binding: the points text, the next-level description, the slider fill and thumb
/// positions, the numbers on the two markers and which marker is lit. The Init* helpers are virtual
/// and called only from UpdateBlock, so a subclass can restyle one piece while UpdateBlock keeps
/// the order and the level values it passes in.
/// </summary>
public class VipLevelsBlock : DynamicControl
{
	/// <summary>
	/// Highest VIP level id. UpdateBlock clamps the next level to it and treats a level equal to it
	/// as maxed, so the track has MAX_LEVEL labels and MAX_LEVEL - 1 gaps between them.
	/// </summary>
	protected const int MAX_LEVEL = 15;
	
	#region Constants

	/// <summary>
	/// Width of one gap between neighbouring stops as a fraction of the whole slider, equal to
	/// 1/14: fourteen steps take the thumb from level 1 at 0 to level 15 at about 1.0.
	/// </summary>
	private const float SLIDER_STEP = 0.0714285751f;

	#endregion
	#region Bindings

	/// <summary>
	/// Each binding below is a readonly EZData property exposed twice: the property object for the
	/// view to bind to, and a plain wrapper whose setter pushes the value through SetValue.
	/// </summary>
	private readonly EZData.Property<string> _privateCaptionTextProperty = new EZData.Property<string>();

	public EZData.Property<string> CaptionTextProperty
	{
		get { return _privateCaptionTextProperty; }
	}

	public string CaptionText
	{
		get { return CaptionTextProperty.GetValue(); }
		set { CaptionTextProperty.SetValue(value); }
	}
	
	/// <summary>
	/// The fifteen LevelDayN texts label the track's stops; CreateControls gives them the fixed
	/// strings "1" to "15", and nothing else here changes them.
	/// </summary>
	private readonly EZData.Property<string> _privateLevelDay1TextProperty = new EZData.Property<string>();

	public EZData.Property<string> LevelDay1TextProperty
	{
		get { return _privateLevelDay1TextProperty; }
	}

	public string LevelDay1Text
	{
		get { return LevelDay1TextProperty.GetValue(); }
		set { LevelDay1TextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateLevelDay2TextProperty = new EZData.Property<string>();

	public EZData.Property<string> LevelDay2TextProperty
	{
		get { return _privateLevelDay2TextProperty; }
	}

	public string LevelDay2Text
	{
		get { return LevelDay2TextProperty.GetValue(); }
		set { LevelDay2TextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateLevelDay3TextProperty = new EZData.Property<string>();

	public EZData.Property<string> LevelDay3TextProperty
	{
		get { return _privateLevelDay3TextProperty; }
	}

	public string LevelDay3Text
	{
		get { return LevelDay3TextProperty.GetValue(); }
		set { LevelDay3TextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateLevelDay4TextProperty = new EZData.Property<string>();

	public EZData.Property<string> LevelDay4TextProperty
	{
		get { return _privateLevelDay4TextProperty; }
	}

	public string LevelDay4Text
	{
		get { return LevelDay4TextProperty.GetValue(); }
		set { LevelDay4TextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateLevelDay5TextProperty = new EZData.Property<string>();

	public EZData.Property<string> LevelDay5TextProperty
	{
		get { return _privateLevelDay5TextProperty; }
	}

	public string LevelDay5Text
	{
		get { return LevelDay5TextProperty.GetValue(); }
		set { LevelDay5TextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateLevelDay6TextProperty = new EZData.Property<string>();

	public EZData.Property<string> LevelDay6TextProperty
	{
		get { return _privateLevelDay6TextProperty; }
	}

	public string LevelDay6Text
	{
		get { return LevelDay6TextProperty.GetValue(); }
		set { LevelDay6TextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateLevelDay7TextProperty = new EZData.Property<string>();

	public EZData.Property<string> LevelDay7TextProperty
	{
		get { return _privateLevelDay7TextProperty; }
	}

	public string LevelDay7Text
	{
		get { return LevelDay7TextProperty.GetValue(); }
		set { LevelDay7TextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateLevelDay8TextProperty = new EZData.Property<string>();

	public EZData.Property<string> LevelDay8TextProperty
	{
		get { return _privateLevelDay8TextProperty; }
	}

	public string LevelDay8Text
	{
		get { return LevelDay8TextProperty.GetValue(); }
		set { LevelDay8TextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateLevelDay9TextProperty = new EZData.Property<string>();

	public EZData.Property<string> LevelDay9TextProperty
	{
		get { return _privateLevelDay9TextProperty; }
	}

	public string LevelDay9Text
	{
		get { return LevelDay9TextProperty.GetValue(); }
		set { LevelDay9TextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateLevelDay10TextProperty = new EZData.Property<string>();

	public EZData.Property<string> LevelDay10TextProperty
	{
		get { return _privateLevelDay10TextProperty; }
	}

	public string LevelDay10Text
	{
		get { return LevelDay10TextProperty.GetValue(); }
		set { LevelDay10TextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateLevelDay11TextProperty = new EZData.Property<string>();

	public EZData.Property<string> LevelDay11TextProperty
	{
		get { return _privateLevelDay11TextProperty; }
	}

	public string LevelDay11Text
	{
		get { return LevelDay11TextProperty.GetValue(); }
		set { LevelDay11TextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateLevelDay12TextProperty = new EZData.Property<string>();

	public EZData.Property<string> LevelDay12TextProperty
	{
		get { return _privateLevelDay12TextProperty; }
	}

	public string LevelDay12Text
	{
		get { return LevelDay12TextProperty.GetValue(); }
		set { LevelDay12TextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateLevelDay13TextProperty = new EZData.Property<string>();

	public EZData.Property<string> LevelDay13TextProperty
	{
		get { return _privateLevelDay13TextProperty; }
	}

	public string LevelDay13Text
	{
		get { return LevelDay13TextProperty.GetValue(); }
		set { LevelDay13TextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateLevelDay14TextProperty = new EZData.Property<string>();

	public EZData.Property<string> LevelDay14TextProperty
	{
		get { return _privateLevelDay14TextProperty; }
	}

	public string LevelDay14Text
	{
		get { return LevelDay14TextProperty.GetValue(); }
		set { LevelDay14TextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateLevelDay15TextProperty = new EZData.Property<string>();

	public EZData.Property<string> LevelDay15TextProperty
	{
		get { return _privateLevelDay15TextProperty; }
	}

	public string LevelDay15Text
	{
		get { return LevelDay15TextProperty.GetValue(); }
		set { LevelDay15TextProperty.SetValue(value); }
	}
	
	/// <summary>
	/// Set by InitCurrentLevelCaptionText, with the level number wrapped in its own markup segment.
	/// </summary>
	private readonly EZData.Property<string> _privateCurrentLevelCaptionTextProperty = new EZData.Property<string>();

	public EZData.Property<string> CurrentLevelCaptionTextProperty
	{
		get { return _privateCurrentLevelCaptionTextProperty; }
	}

	public string CurrentLevelCaptionText
	{
		get { return CurrentLevelCaptionTextProperty.GetValue(); }
		set { CurrentLevelCaptionTextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateCurrentLevelValueTextProperty = new EZData.Property<string>();

	public EZData.Property<string> CurrentLevelValueTextProperty
	{
		get { return _privateCurrentLevelValueTextProperty; }
	}

	public string CurrentLevelValueText
	{
		get { return CurrentLevelValueTextProperty.GetValue(); }
		set { CurrentLevelValueTextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateNextLevelDescriptionTextProperty = new EZData.Property<string>();

	public EZData.Property<string> NextLevelDescriptionTextProperty
	{
		get { return _privateNextLevelDescriptionTextProperty; }
	}

	public string NextLevelDescriptionText
	{
		get { return NextLevelDescriptionTextProperty.GetValue(); }
		set { NextLevelDescriptionTextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateNextLevelPointsValueTextProperty = new EZData.Property<string>();

	public EZData.Property<string> NextLevelPointsValueTextProperty
	{
		get { return _privateNextLevelPointsValueTextProperty; }
	}

	public string NextLevelPointsValueText
	{
		get { return NextLevelPointsValueTextProperty.GetValue(); }
		set { NextLevelPointsValueTextProperty.SetValue(value); }
	}
	
	/// <summary>
	/// Number on the lower marker; at the top level UpdateBlock pins it to 14, so the markers read
	/// 14 and 15 rather than 15 and 15.
	/// </summary>
	private readonly EZData.Property<string> _privateCurrentLevelTextProperty = new EZData.Property<string>();

	public EZData.Property<string> CurrentLevelTextProperty
	{
		get { return _privateCurrentLevelTextProperty; }
	}

	public string CurrentLevelText
	{
		get { return CurrentLevelTextProperty.GetValue(); }
		set { CurrentLevelTextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateNextLevelTextProperty = new EZData.Property<string>();

	public EZData.Property<string> NextLevelTextProperty
	{
		get { return _privateNextLevelTextProperty; }
	}

	public string NextLevelText
	{
		get { return NextLevelTextProperty.GetValue(); }
		set { NextLevelTextProperty.SetValue(value); }
	}
	
	/// <summary>
	/// Either the user's points and the next level's threshold joined by '/', or, at the top level,
	/// only the top level's threshold.
	/// </summary>
	private readonly EZData.Property<string> _privatePointsValueTextProperty = new EZData.Property<string>();

	public EZData.Property<string> PointsValueTextProperty
	{
		get { return _privatePointsValueTextProperty; }
	}

	public string PointsValueText
	{
		get { return PointsValueTextProperty.GetValue(); }
		set { PointsValueTextProperty.SetValue(value); }
	}
	
	/// <summary>
	/// Always the user's real level, even at the top level where CurrentLevelText shows 14.
	/// </summary>
	private readonly EZData.Property<string> _privateThumbTextProperty = new EZData.Property<string>();

	public EZData.Property<string> ThumbTextProperty
	{
		get { return _privateThumbTextProperty; }
	}
	
	public string ThumbText
	{
		get { return ThumbTextProperty.GetValue(); }
		set { ThumbTextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateGetPointsButtonTextProperty = new EZData.Property<string>();

	public EZData.Property<string> GetPointsButtonTextProperty
	{
		get { return _privateGetPointsButtonTextProperty; }
	}

	public string GetPointsButtonText
	{
		get { return GetPointsButtonTextProperty.GetValue(); }
		set { GetPointsButtonTextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateBonusButtonTextProperty = new EZData.Property<string>();

	public EZData.Property<string> BonusButtonTextProperty
	{
		get { return _privateBonusButtonTextProperty; }
	}

	public string BonusButtonText
	{
		get { return BonusButtonTextProperty.GetValue(); }
		set { BonusButtonTextProperty.SetValue(value); }
	}

	/// <summary>
	/// Fill amount of the slider, starting at 0 for level 1: one full step for each level passed,
	/// plus part of the next step scaled by PointsValue.
	/// </summary>
	private readonly EZData.Property<float> _privateForegroundValueProperty = new EZData.Property<float>();

	public EZData.Property<float> ForegroundValueProperty
	{
		get { return _privateForegroundValueProperty; }
	}

	public float ForegroundValue
	{
		get { return ForegroundValueProperty.GetValue(); }
		set { ForegroundValueProperty.SetValue(value); }
	}
	
	/// <summary>
	/// Thumb position on the slider, on whole steps only: SLIDER_STEP times (level - 1).
	/// </summary>
	private readonly EZData.Property<float> _privateThumbValueProperty = new EZData.Property<float>();

	public EZData.Property<float> ThumbValueProperty
	{
		get { return _privateThumbValueProperty; }
	}

	public float ThumbValue
	{
		get { return ThumbValueProperty.GetValue(); }
		set { ThumbValueProperty.SetValue(value); }
	}

	/// <summary>
	/// True only when the lower marker's level equals the user's level and the VIP status is
	/// Active; see InitCurrentIsActive.
	/// </summary>
	private readonly EZData.Property<bool> _privateCurrentIsActiveProperty = new EZData.Property<bool>();

	public EZData.Property<bool> CurrentIsActiveProperty
	{
		get { return _privateCurrentIsActiveProperty; }
	}

	public bool CurrentIsActive
	{
		get { return CurrentIsActiveProperty.GetValue(); }
		set { CurrentIsActiveProperty.SetValue(value); }
	}

	/// <summary>
	/// Can be true only at the top level with Active status, because only then does the upper
	/// marker's level equal the user's level.
	/// </summary>
	private readonly EZData.Property<bool> _privateNextIsActiveProperty = new EZData.Property<bool>();

	public EZData.Property<bool> NextIsActiveProperty
	{
		get { return _privateNextIsActiveProperty; }
	}

	public bool NextIsActive
	{
		get { return NextIsActiveProperty.GetValue(); }
		set { NextIsActiveProperty.SetValue(value); }
	}

	/// <summary>
	/// Progress value from DataHelper, used as a multiplier of one SLIDER_STEP when UpdateBlock
	/// computes the fill.
	/// </summary>
	private readonly EZData.Property<float> _privatePointsValueProperty = new EZData.Property<float>();

	public EZData.Property<float> PointsValueProperty
	{
		get { return _privatePointsValueProperty; }
	}

	public float PointsValue
	{
		get { return PointsValueProperty.GetValue(); }
		set { PointsValueProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<float> _privateStepsValueProperty = new EZData.Property<float>();

	public EZData.Property<float> StepsValueProperty
	{
		get { return _privateStepsValueProperty; }
	}

	public float StepsValue
	{
		get { return StepsValueProperty.GetValue(); }
		set { StepsValueProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<bool> _privateIsActiveProperty = new EZData.Property<bool>();

	public EZData.Property<bool> IsActiveProperty
	{
		get { return _privateIsActiveProperty; }
	}

	public bool IsActive
	{
		get { return IsActiveProperty.GetValue(); }
		set { IsActiveProperty.SetValue(value); }
	}
	
	/// <summary>
	/// Set by UpdateBlock when the user's level equals MAX_LEVEL.
	/// </summary>
	private readonly EZData.Property<bool> _privateIsMaxLevelProperty = new EZData.Property<bool>();

	public EZData.Property<bool> IsMaxLevelProperty
	{
		get { return _privateIsMaxLevelProperty; }
	}

	public bool IsMaxLevel
	{
		get { return IsMaxLevelProperty.GetValue(); }
		set { IsMaxLevelProperty.SetValue(value); }
	}

	#endregion
	
	/// <summary>
	/// Passes the path of the view this control is built from to the base DynamicControl.
	/// </summary>
	public VipLevelsBlock() : base ("BuyVipAccount/LevelsBlock") { }

	/// <summary>
	/// Calls the base first, then sets the texts that never change, and ends with UpdateBlock so
	/// each progress binding has a value when the block is first shown.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		
		CaptionText = Language.Vip_Dialog.VipLevels;
		GetPointsButtonText = Language.Common.GetPoints;
		BonusButtonText = Language.Vip_Bonuses_Screen.Win_Name;
		
		// Fixed labels for stops 1 to MAX_LEVEL; a different MAX_LEVEL would need a matching set
		// of properties.
		LevelDay1Text = "1";
		LevelDay2Text = "2";
		LevelDay3Text = "3";
		LevelDay4Text = "4";
		LevelDay5Text = "5";
		LevelDay6Text = "6";
		LevelDay7Text = "7";
		LevelDay8Text = "8";
		LevelDay9Text = "9";
		LevelDay10Text = "10";
		LevelDay11Text = "11";
		LevelDay12Text = "12";
		LevelDay13Text = "13";
		LevelDay14Text = "14";
		LevelDay15Text = "15";
		
		// UpdateBlock is public, so other code can call it again after the user's VIP data
		// changes; this class calls it only here.
		UpdateBlock();
	}

	/// <summary>
	/// Builds a PanelData holding the item type and group, the caption text and the user's current
	/// city id, opens VipItemsPanel with it, then plays the click sound.
	/// </summary>
	public void OnPointsClick()
	{
		PanelData panelData = new PanelData();
		panelData.Set("itemType", Braredex.Vikings.Server.API.Dictionary.ItemType.VIP_POINTS);
		panelData.Set("itemGroup", Braredex.Vikings.Server.API.Dictionary.ItemGroup.Vip);
		panelData.Set("captionName", Language.Vip_Dialog.Connected_Win_Name_PurchaseVipPoints);
		panelData.Set("cityId", CoreBase.Game.User.CurrentCityId);
		PanelManager.Instance.OpenPanel(typeof(VipItemsPanel), panelData, -1f);
		SoundManager.Instance.PlaySoundByName("click_base");
	}

	public void OnBonusClick()
	{
		// The panel type is looked up through IoCSetup rather than named directly, and no panel
		// data is passed.
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<VipAccountInfoPanel>(), null, -1);
		SoundManager.Instance.PlaySoundByName("click_base");
	}
    
    /// <summary>
    /// Rebuilds each progress binding from the user's VIP level, points and status. Example: level
    /// 3, 1200 points and a level-4 threshold of 5000. Then nextLevel is 4, PointsValueText joins
    /// 1200 and 5000 with '/', and the description asks for 3800 more. ThumbValue is 2/14, and if
    /// DataHelper returns 0.24, ForegroundValue is 2.24/14. The markers read 3 and 4.
    /// </summary>
    public virtual void UpdateBlock()
    {
        var level = CoreBase.Game.User.VipStatusData.Id;
        // Next level is level + 1 below the top and stays MAX_LEVEL otherwise, so
        // VipLevels[nextLevel] is never asked for a level past MAX_LEVEL.
        var nextLevel = CoreBase.Game.User.VipStatusData.Id < MAX_LEVEL ? level + 1 : MAX_LEVEL;

        InitCurrentLevelCaptionText(level);

        // Below the top, the text shows points over the next threshold. At the top there is no
        // next threshold, so only the top level's point count is shown and the description
        // switches to the max-level message.
        if (level < MAX_LEVEL)
        {
            PointsValueText = string.Format("{0}/{1}",
                                     Helper.FormatNumberWithSeparator(CoreBase.Game.User.VipPoints, ",", false),
                                     Helper.FormatNumberWithSeparator(CoreBase.Game.Dictionary.VipLevels[nextLevel].Points, ",", false));

            InitNextLevelDescriptionText(nextLevel, false);
        }
        else
        {
            PointsValueText = Helper.FormatNumberWithSeparator(CoreBase.Game.Dictionary.VipLevels[MAX_LEVEL].Points, ",", false);
            InitNextLevelDescriptionText(nextLevel, true);
        }

        IsMaxLevel = level == MAX_LEVEL;
        
        // Queried with nextLevel, so at the top level it is asked about MAX_LEVEL itself.
        PointsValue = DataHelper.GetPositionOnCurrentVipSlider(nextLevel);
        
        // Fill equals the passed steps plus a fraction of the current step. With level 1 and
        // PointsValue 0.5 it is 0.5/14, about 0.036, while the thumb stays at 0.
        ForegroundValue = SLIDER_STEP * (level - 1) + SLIDER_STEP * PointsValue;
        ThumbValue = SLIDER_STEP * (level - 1);

        // Lower marker level: the user's level below the top, and 14 at the top, so the two
        // markers still show a pair of neighbouring levels, 14 and 15.
        var currentLevel = CoreBase.Game.User.VipStatusData.Id < MAX_LEVEL ? CoreBase.Game.User.VipStatusData.Id : 14;

        CurrentLevelText = currentLevel.ToString();
        ThumbText = level.ToString();
        NextLevelText = nextLevel.ToString();

        // Below the top only CurrentIsActive can be true, at the top only NextIsActive, and
        // neither while the status is not Active.
        InitCurrentIsActive(currentLevel);
        InitNextIsActive(nextLevel);
    }

    /// <summary>
    /// Lights the lower marker when it stands for the user's own level and VIP is Active;
    /// UpdateBlock passes currentLevel as previousLevel.
    /// </summary>
    protected virtual void InitCurrentIsActive(int previousLevel)
    {
        CurrentIsActive = previousLevel == CoreBase.Game.User.VipStatusData.Id &&
                          CoreBase.Game.User.VipStatus == VipStatusType.Active;
    }

    /// <summary>
    /// Applies the same rule to the upper marker; UpdateBlock passes nextLevel, which equals the
    /// user's level only at MAX_LEVEL.
    /// </summary>
    protected virtual void InitNextIsActive(int nextLevel)
    {
        NextIsActive = nextLevel == CoreBase.Game.User.VipStatusData.Id &&
                       CoreBase.Game.User.VipStatus == VipStatusType.Active;
    }

    /// <summary>
    /// Below the top, fills the localized format, whose {0} takes the points still missing, for
    /// example 5000 - 1200 = 3800. The format and the number each sit in their own markup tags
    /// closed by [-]. At the top, it shows the max-level message with no number.
    /// </summary>
    protected virtual void InitNextLevelDescriptionText(int nextLevel, bool isMaxLevel)
    {
        if (!isMaxLevel)
        {
            NextLevelDescriptionText = string.Format(
                "[E4BB5A]" + Language.Vip_Dialog.YouNeedVipPointsToGetNextLevel + "[-]",
                "[FFE49C]" + Helper.FormatNumberWithSeparator(CoreBase.Game.Dictionary.VipLevels[nextLevel].Points - CoreBase.Game.User.VipPoints, ",", false) + "[-]");
        }
        else
        {
            NextLevelDescriptionText = "[FFE49C]" + Language.Vip_Dialog.ReachedMaxLevelOfVip + "[-]";
        }
    }

    /// <summary>
    /// Puts the level number into the {0} slot of the localized caption; the caption and the number
    /// each get their own tag closed by [-].
    /// </summary>
    protected virtual void InitCurrentLevelCaptionText(int currentLevel)
    {
        CurrentLevelCaptionText = string.Format("[E4BB5A]" + Language.Vip_Dialog.CurrentVipLevel + "[-]", "[FFE49C]" + currentLevel + "[-]");
    }
}
