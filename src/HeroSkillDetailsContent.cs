/*
 * Body of the skill details view: a scroll holding the skill description and a set of state blocks
 * chosen by the "notEditable" flag. Read-only mode shows an info block and a max-level block tied
 * to a set id. Edit mode shows the requirement, improve, max-level and no-points blocks.
 * UpdateControls sets which blocks are visible from the hero's skill level, free points and
 * requirements, and runs again on each hero change.
 */
using Data;
using Braredex.Vikings.Server.API;
using EZData;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;

public class HeroSkillDetailsContent : DynamicControl
{
    public int SkillId;
    private Scroll _scroll;
    private HeroSetSkillInfoBlock _blockInfo;
    private HeroSkillImproveBlock _blockImprove;
    private HeroSkillNoPointsBlock _blockNoPoints;
    private HeroSkillMaxLevelBlock _blockMaxLevel;
    private HeroSkillRequirementBlock _blockRequirement;

    public HeroSkillDetailsContent()
        : base("EmptyControlWithBackground")
    {
        _layoutType = LayoutType.Vertical;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;
        _scroll = new Scroll();
        AddTopSpacing();
        AddChild(_scroll);
        AddBottomSpacing();
        bool notEditable = Data.Get<bool>("notEditable");
        _scroll.AddChild(IoCSetup.Resolve<HeroSkillDescriptionBlock>());
        if (notEditable)
        {
            _blockInfo = _scroll.AddChild<HeroSetSkillInfoBlock>();
            _blockMaxLevel = _scroll.AddChild(new HeroSkillMaxLevelBlock("Hero/HeroSkillMaxLevelBlock"));
            int setId = Data.Get<int>("setId");
            _blockMaxLevel.SetId = setId;
        }
        else
        {
            _blockRequirement = _scroll.AddChild<HeroSkillRequirementBlock>();
            _blockImprove = _scroll.AddChild(new HeroSkillImproveBlock("Hero/HeroSkillImproveBlock"));
            _blockMaxLevel = _scroll.AddChild(new HeroSkillMaxLevelBlock("Hero/HeroSkillMaxLevelBlock"));
            _blockNoPoints = _scroll.AddChild(new HeroSkillNoPointsBlock("Hero/HeroSkillNoPointsBlock"));
        }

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
        // The skill id is re-read from panel data on every refresh.
        SkillId = Data.SkillId;
        int currLevel = 0;
        Data.HeroData hero = CoreBase.Game.User.CurrentCity.Hero;
        if (hero.Skills.ContainsKey(SkillId))
        {
            currLevel = hero.Skills[SkillId];
        }

        DictionaryInfo.HeroSkill heroSkill = CoreBase.Game.Dictionary.HeroSkills[SkillId];
        // Monster-improvement skills draw from a separate free point pool.
        int freePoints = CoreBase.Game.User.CurrentCity.Hero.FreePoints;
        if (heroSkill.Category == Dictionary.HeroSkillCategory.HeroMonsterImprovement)
        {
            freePoints = CoreBase.Game.User.CurrentCity.Hero.FreePointsMonster;
        }

        // A learned skill passes; an unlearned one passes only when the level-1 requirement check
        // returns false.
        bool reqOk = currLevel > 0;
        if (!reqOk)
        {
            reqOk = !DataHelper.GetHeroSkillRequirementProblems(SkillId, 1, hero);
        }

        // Null checks are needed because each mode creates only some of the blocks.
        if (_blockImprove != null)
        {
            // Example: level 2 of 5 with 3 points shows the improve block. With 0 points, the
            // no-points block shows instead if requirements pass.
            _blockImprove.Visible = currLevel < heroSkill.MaxLevel && freePoints > 0;
        }

        if (_blockNoPoints != null)
        {
            _blockNoPoints.Visible = reqOk && currLevel < heroSkill.MaxLevel && freePoints < 1;
        }

        if (_blockMaxLevel != null)
        {
            _blockMaxLevel.Visible = reqOk && currLevel == heroSkill.MaxLevel;
        }

        if (_blockRequirement != null)
        {
            _blockRequirement.Visible = !reqOk;
        }

        if (_blockInfo != null)
        {
            // In read-only mode the info block and the max-level block take turns, so exactly one
            // of them is visible.
            _blockInfo.Visible = _blockMaxLevel != null && !_blockMaxLevel.Visible;
        }
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Server.Hero.HeroChanged -= HeroChangedHandler;
    }

    private void HeroChangedHandler(UpdateTypes type, Data.HeroEventData data)
    {
        UpdateControls();
    }
}
