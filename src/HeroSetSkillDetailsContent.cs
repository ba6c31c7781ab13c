/// <summary>
/// Builds a vertical, flexible content area. It adds top spacing, a scroll and bottom spacing, then
/// fills the scroll with the set skill description block, an info block and a max-level block.
/// UpdateControls rereads SkillId from Data and the skill's level in the set given by "setId". The
/// max-level block is visible only at the skill's maximum level, and only when the skill has a
/// level or GetHeroSkillRequirementProblems returns false. The info block is visible exactly when
/// the max-level block exists and is hidden. A HeroChanged subscription, added after the first
/// update and removed in Clean, reruns this.
/// </summary>
public class HeroSetSkillDetailsContent : DynamicControl
{
    private int _skillId;
    private int _setId;

    private Scroll _scroll;
    private HeroSetSkillInfoBlock _blockInfo;
    private HeroSkillMaxLevelBlock _blockMaxLevel;

    public HeroSetSkillDetailsContent()
        : base("EmptyControlWithBackground")
    {
        _layoutType = LayoutType.Vertical;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;

        _setId = Data.Get<int>("setId");

        _scroll = new Scroll();
        AddTopSpacing();

        AddChild(_scroll);

        AddBottomSpacing();

        _scroll.AddChild(IoCSetup.Resolve<HeroSetSkillDescriptionBlock>());
        _blockInfo = _scroll.AddChild<HeroSetSkillInfoBlock>();
        _blockMaxLevel = _scroll.AddChild(new HeroSkillMaxLevelBlock("Hero/HeroSkillMaxLevelBlock"));
        
        UpdateControls();

        CoreBase.Server.Hero.HeroChanged += HeroChangedHandler;
    }

    protected virtual void AddTopSpacing()
    {
        AddChild(new VBorderSpacingControl(11));
    }

    protected virtual void AddBottomSpacing()
    {
        AddChild(new VBottomBorderSpacingControl(12));
    }

    protected override void UpdateControls()
    {
        _skillId = Data.SkillId;
        int skillLevel = 0;
        var hero = CoreBase.Game.User.CurrentCity.Hero;
        if (hero.Sets[_setId].Skills.ContainsKey(_skillId))
        {
            skillLevel = hero.Sets[_setId].Skills[_skillId];
        }
        var skillDictionary = CoreBase.Game.Dictionary.HeroSkills[_skillId];
        bool skillIsFound = (skillLevel > 0) || !DataHelper.GetHeroSkillRequirementProblems(_skillId, 1, hero);

        if (_blockMaxLevel != null)
        {
            _blockMaxLevel.Visible = skillIsFound &&
                                     (skillLevel == skillDictionary.MaxLevel);
        }
        
        if (_blockInfo != null)
        {
            _blockInfo.Visible = _blockMaxLevel != null && !_blockMaxLevel.Visible;
        }
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Server.Hero.HeroChanged -= HeroChangedHandler;
    }

    #region Event handlers
    private void HeroChangedHandler(UpdateTypes type, Data.HeroEventData data)
    {
        UpdateControls();
    }
    #endregion
}
