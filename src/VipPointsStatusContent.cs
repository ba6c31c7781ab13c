/*
 * Fills the VIP points bar with the player's current and next level, the points still needed and a
 * slider position. UpdateBlock recomputes all of these when the controls are created and again on
 * each VipStatusManager.Changed event, until Clean unsubscribes. At MAX_LEVEL the bar switches to
 * a max-level layout that shows the top two levels instead of current and next. The Init methods
 * are virtual so subclasses can change the captions and highlight rules.
 */
using EZData;

public class VipPointsStatusContent : HeroSpellPowerBarControl
{
    /// <summary>
    /// This is the highest VIP level; UpdateBlock never reads level data past it.
    /// </summary>
    private const int MAX_LEVEL = 15;

    private string _vipCaptionText;
    private string _timerText;

    private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();
    private readonly Property<string> _privateVipCaptionTextProperty = new Property<string>();
    private readonly Property<string> _privateCurrentLevelCaptionTextProperty = new Property<string>();
    private readonly Property<string> _privateCurrentLevelTextProperty = new Property<string>();
    private readonly Property<string> _privateNextLevelTextProperty = new Property<string>();
    private readonly Property<string> _privateNextLevelDescriptionTextProperty = new Property<string>();
    private readonly Property<string> _privatePointsValueTextProperty = new Property<string>();
    private readonly Property<bool> _privateCurrentIsActiveProperty = new Property<bool>();
    private readonly Property<bool> _privateNextIsActiveProperty = new Property<bool>();
    private readonly Property<float> _privatePointsValueProperty = new Property<float>();
    private readonly Property<bool> _privateIsMaxLevelProperty = new Property<bool>();

    public VipPointsStatusContent()
        : base("Vip/VipPointsStatusControl")
    { }


    public Property<bool> IsActiveProperty { get { return _privateIsActiveProperty; } }

    public bool IsActive { get { return IsActiveProperty.GetValue(); } set { IsActiveProperty.SetValue(value); } }

    public Property<string> VipCaptionTextProperty { get { return _privateVipCaptionTextProperty; } }

    public string VipCaptionText { get { return VipCaptionTextProperty.GetValue(); } set { VipCaptionTextProperty.SetValue(value); } }

    public Property<string> CurrentLevelCaptionTextProperty { get { return _privateCurrentLevelCaptionTextProperty; } }

    public string CurrentLevelCaptionText { get { return CurrentLevelCaptionTextProperty.GetValue(); } set { CurrentLevelCaptionTextProperty.SetValue(value); } }

    public Property<string> CurrentLevelTextProperty { get { return _privateCurrentLevelTextProperty; } }

    public string CurrentLevelText { get { return CurrentLevelTextProperty.GetValue(); } set { CurrentLevelTextProperty.SetValue(value); } }

    public Property<string> NextLevelTextProperty { get { return _privateNextLevelTextProperty; } }

    public string NextLevelText { get { return NextLevelTextProperty.GetValue(); } set { NextLevelTextProperty.SetValue(value); } }

    public Property<string> NextLevelDescriptionTextProperty { get { return _privateNextLevelDescriptionTextProperty; } }

    public string NextLevelDescriptionText { get { return NextLevelDescriptionTextProperty.GetValue(); } set { NextLevelDescriptionTextProperty.SetValue(value); } }

    public Property<string> PointsValueTextProperty { get { return _privatePointsValueTextProperty; } }

    public string PointsValueText { get { return PointsValueTextProperty.GetValue(); } set { PointsValueTextProperty.SetValue(value); } }

    public Property<bool> CurrentIsActiveProperty { get { return _privateCurrentIsActiveProperty; } }

    public bool CurrentIsActive { get { return CurrentIsActiveProperty.GetValue(); } set { CurrentIsActiveProperty.SetValue(value); } }

    public Property<bool> NextIsActiveProperty { get { return _privateNextIsActiveProperty; } }

    public bool NextIsActive { get { return NextIsActiveProperty.GetValue(); } set { NextIsActiveProperty.SetValue(value); } }

    public Property<float> PointsValueProperty { get { return _privatePointsValueProperty; } }

    public float PointsValue { get { return PointsValueProperty.GetValue(); } set { PointsValueProperty.SetValue(value); } }

    public Property<bool> IsMaxLevelProperty { get { return _privateIsMaxLevelProperty; } }

    public bool IsMaxLevel { get { return IsMaxLevelProperty.GetValue(); } set { IsMaxLevelProperty.SetValue(value); } }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.VipStatusManager.Changed -= VipStatusChangedHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Title = Language.Vip_Dialog.Win_Name;

        UpdateBlock();

        CoreBase.Game.VipStatusManager.Changed += VipStatusChangedHandler;
    }

    protected void UpdateBlock()
    {
        int currentLevel = CoreBase.Game.User.VipStatusData.Id;
        // The next level is capped at MAX_LEVEL, so level 7 gives 8 and level 15 gives 15.
        int nextLevel = CoreBase.Game.User.VipStatusData.Id < MAX_LEVEL ? currentLevel + 1 : MAX_LEVEL;
        InitCurrentLevelCaptionText(currentLevel);
        if (currentLevel < MAX_LEVEL)
        {
            // Below max, the text shows owned points over the next level's threshold. For example,
            // 1200 owned points against a 2000 threshold give those two formatted numbers joined
            // by a slash.
            PointsValueText =
                Helper.FormatNumberWithSeparator(CoreBase.Game.User.VipPoints) + "/"
                + Helper.FormatNumberWithSeparator(CoreBase.Game.Dictionary.VipLevels[nextLevel].Points);
            InitNextLevelDescriptionText(nextLevel, false);
        }
        else
        {
            // At max there is no next threshold, so only the top level's point requirement is
            // shown.
            PointsValueText =
                Helper.FormatNumberWithSeparator(CoreBase.Game.Dictionary.VipLevels[MAX_LEVEL].Points);
            InitNextLevelDescriptionText(nextLevel, true);
        }
        IsMaxLevel = currentLevel == MAX_LEVEL;
        // The slider position is computed from the next level, so at max it is computed for level
        // 15.
        PointsValue = DataHelper.GetPositionOnCurrentVipSlider(nextLevel);

        // At max the left slot shows 14 and the right slot shows 15, keeping the top two levels on
        // screen. Below max the left slot shows the current level.
        int validPreviousLevel = CoreBase.Game.User.VipStatusData.Id < MAX_LEVEL ? CoreBase.Game.User.VipStatusData.Id : 14;

        CurrentLevelText = validPreviousLevel.ToString();
        NextLevelText = nextLevel.ToString();
        // At level 7 with active VIP, the left slot (7) lights and the right slot (8) does not. At
        // level 15 the left slot (14) cannot match, so only the right slot (15) lights. When VIP
        // is inactive, neither slot lights.
        InitCurrentIsActive(validPreviousLevel);
        InitNextIsActive(nextLevel);
    }

    protected virtual void InitCurrentIsActive(int previousLevel)
    {
        CurrentIsActive = previousLevel == CoreBase.Game.User.VipStatusData.Id && CoreBase.Game.User.VipStatus == VipStatusType.Active;
    }

    protected virtual void InitNextIsActive(int nextLevel)
    {
        NextIsActive = nextLevel == CoreBase.Game.User.VipStatusData.Id && CoreBase.Game.User.VipStatus == VipStatusType.Active;
    }

    protected virtual void InitNextLevelDescriptionText(int nextLevel, bool isMaxLevel)
    {
        if (!isMaxLevel)
        {
            // The points still needed are the next level's threshold minus the player's points.
            // The number and the sentence are wrapped in separate color tags.
            NextLevelDescriptionText = string.Format(
                "[E4BB5A]" + Language.Vip_Dialog.YouNeedVipPointsToGetNextLevel + "[-]",
                "[FFE49C]" + Helper.FormatNumberWithSeparator(CoreBase.Game.Dictionary.VipLevels[nextLevel].Points - CoreBase.Game.User.VipPoints) + "[-]");
        }
        else
        {
            NextLevelDescriptionText = "[FFE49C]" + Language.Vip_Dialog.ReachedMaxLevelOfVip + "[-]";
        }
    }

    protected virtual void InitCurrentLevelCaptionText(int currentLevel)
    {
        CurrentLevelCaptionText = string.Format(
            "[E4BB5A]" + Language.Vip_Dialog.CurrentVipLevel + "[-]",
            "[FFE49C]" + currentLevel + "[-]");
    }

    private void VipStatusChangedHandler(VipStatusData data)
    {
        // Any VIP change rebuilds the whole block rather than patching single fields.
        UpdateBlock();
    }
}
