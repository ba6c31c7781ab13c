/*
 * Builds a panel for a building that stretches to fill its space. CreateControls resolves a
 * helper, adds a Scroll between the helper's spacing hooks, and then calls FillPanel. FillPanel
 * stacks the building blocks into that scroll: description, optional teleport, improve, progress,
 * requirements, bonus and remove. The helper's virtual hooks are the places where a substituted
 * helper can change gaps. The base helper adds nothing around the scroll, and adds a 3-unit spacer
 * after the description and another after the requirements.
 */
using UnityEngine;

public class CommonBuildingContentHelper
{
    public virtual void BeforeScrollSpacing(DynamicControl control)
    {
    }

    public virtual void AfterScrollSpacing(DynamicControl control)
    {
    }

    public virtual void AfterDescriptionSpacing(DynamicControl control)
    {
        control.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(3));
    }

    public virtual void AfterRequirementsSpacing(DynamicControl control)
    {
        control.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(3));
    }
}

public class CommonBuildingContent : DynamicControl
{
    private Scroll _scroll;
    protected CommonBuildingContentHelper _helper;

    public CommonBuildingContent()
        : base("EmptyControlWithBackground")
    {
    }

    protected override void CreateControls()
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
        base.CreateControls();

        // The helper and scroll must be set before FillPanel runs, because FillPanel and
        // ScrollAddChild use both of them.
        _helper = IoCSetup.Resolve<CommonBuildingContentHelper>();
        _scroll = new Scroll();

        _helper.BeforeScrollSpacing(this);
        AddChild<Scroll>(_scroll, -1);
        _helper.AfterScrollSpacing(this);

        FillPanel();
    }

    protected virtual void FillPanel()
    {
        Data.BuildingData data = Data.Get<Data.BuildingData>("buildingData");

        // The order of these calls is the order of the blocks on screen, and the helper hooks sit
        // between them.
        ScrollAddChild(IoCSetup.Resolve<BuildingDescriptionBlock>());
        _helper.AfterDescriptionSpacing(_scroll);
        if (data != null)
        {
            // The teleport block is added only for a building with Id 1 that is not an alliance
            // building and is at level 5 or lower. If there is no "buildingData" entry, the block
            // is skipped.
            if (data.Level <= 5 && data.IsAllianceBuilding == false && data.Id == 1)
            {
                ScrollAddChild(new DescriptionTeleportBlock());
            }
        }

        ScrollAddChild(new BuildingImproveBlock("Blocks/Improve"));
        ScrollAddChild(new BuildingProgressBlock());
        ScrollAddChild(new BuildingRequirementsBlock());

        _helper.AfterRequirementsSpacing(_scroll);

        ScrollAddChild(IoCSetup.Resolve<BuildingBonusBlock>());
        ScrollAddChild(IoCSetup.Resolve<BuildingRemoveBlock>());
    }

    protected void ScrollAddChild(DynamicControl control)
    {
        _scroll.AddChild(control);
    }
}
