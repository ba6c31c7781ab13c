/*
 * A hero panel that stretches to fill its space. It stacks, in order: an optional top border, a
 * 16-unit spacer, the resolved equipment block and a 14-unit bottom spacer. Subclasses override
 * the virtual hooks to change the border and spacing, while the equipment block always stays in
 * the middle.
 */
using UnityEngine;

public class HeroContent : DynamicControl
{
    protected HeroEquipmentBlock _equipmentBlock;

    public HeroContent(string prefab = "EmptyControlWithBackground")
        : base(prefab)
    {
    }

    protected override void CreateControls()
    {        
        IsFlexibleWidth = IsFlexibleHeight = true;
        base.CreateControls();
        TopBorder();
        AddTopSpacing();
        // Kept in a protected field so subclasses can reach the block after it is created.
        _equipmentBlock = AddChild<HeroEquipmentBlock>(IoCSetup.Resolve<HeroEquipmentBlock>());
        AddBottonSpacing();
    }

    protected virtual void TopBorder()
    {
    }

    protected virtual void AddTopSpacing()
    {
        AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
    }

    protected virtual void AddBottonSpacing()
    {
        AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(14));
    }
}
