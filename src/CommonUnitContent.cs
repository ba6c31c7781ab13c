/*
 * Base class for a unit panel. CreateControls subscribes to research changes, adds a Scroll
 * between subclass spacing hooks, and then runs FillPanel. FillPanel reads the Data entries
 * "isOnlyInfo", "unitId" and "isDismissal" to decide which blocks go into the scroll. Subclasses
 * supply the abstract spacing, the requirements check and the unit-type blocks. Clean removes the
 * research handler that CreateControls attached, so every CreateControls call needs a matching
 * Clean.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public abstract class CommonUnitContent : DynamicControl
{
    protected Scroll _scroll;
    protected abstract void BeforeScrollSpacing();
    protected abstract void UnitDescriptionSpacing();
    protected abstract void AfterBarrackTrainingSpacing();
    protected abstract bool CheckRequirementsForUnit();
    protected abstract void AddUnitBlocks(UnitType unitType);
    protected abstract void AddScrollSpacing(DynamicControl layout);

    protected CommonUnitContent(string prefab)
        : base(prefab)
    {
    }

    protected override void CreateControls()
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
        base.CreateControls();

        // This subscription is undone in Clean. Without Clean, the handler stays attached to the
        // shared server object.
        CoreBase.Server.Research.Changed += ResearchUpdate;

        _scroll = new Scroll();

        BeforeScrollSpacing();
        AddChild<Scroll>(_scroll, -1);

        AddAfterScrollSpacing();

        FillPanel();
    }

    protected virtual void FillPanel()
    {
        _scroll.AddChild<UnitDescriptionBlock>(IoCSetup.Resolve<UnitDescriptionBlock>(), -1);
        UnitDescriptionSpacing();

        // When "isOnlyInfo" is true, the requirements, progress and training blocks are all left
        // out, along with the spacing that follows them.
        bool isOnlyInfo = Data.Get<bool>("isOnlyInfo");

        if (!isOnlyInfo)
        {
            if (CheckRequirementsForUnit())
            {
                _scroll.AddChild<BarrackRequirementsBlock>(IoCSetup.Resolve<BarrackRequirementsBlock>(), -1);
            }
            _scroll.AddChild<UnitProgressBlock>(IoCSetup.Resolve<UnitProgressBlock>(), -1);
            _scroll.AddChild<BarrackTrainBlock>(IoCSetup.Resolve<BarrackTrainBlock>(), -1);

            AfterBarrackTrainingSpacing();
        }

        UnitId unitId = Data.Get<UnitId>("unitId");
        // The unit's type, read from the game dictionary, is what AddUnitBlocks uses to pick the
        // unit-specific blocks.
        UnitType unitType = CoreBase.Game.Dictionary.Units[unitId].Type;

        AddUnitBlocks(unitType);

        bool isDismissal = Data.Get<bool>("isDismissal");

        // Without dismissal the panel ends here. Otherwise a subclass spacer and the removal block
        // are added as the last items.
        if (!isDismissal)
        {
            return;
        }

        AddScrollSpacing(_scroll);
        _scroll.AddChild<BarrackRemoveUnitBlock>(new BarrackRemoveUnitBlock());

    }

    protected virtual void AddAfterScrollSpacing()
    {
        AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12));
    }

    /// <summary>
    /// Empty by default; subclasses override it to react to research changes while the panel is
    /// open.
    /// </summary>
    protected virtual void ResearchUpdate(UpdateTypes type, ResearchEventData data)
    {
    }

    public override void Clean()
    {
        base.Clean();
        CoreBase.Server.Research.Changed -= ResearchUpdate;
    }
}
