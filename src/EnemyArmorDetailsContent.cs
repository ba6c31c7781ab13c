/*
 * Lays out the enemy armor details vertically. The order is a top-border hook, spacing, a scroll
 * area, then more spacing. Inside the scroll come the description block, the jewel block and the
 * bonus block, in that order. The hooks are virtual, so a subclass can change the border, the
 * spacing or the jewel section.
 */
using UnityEngine;

public class EnemyArmorDetailsContent : DynamicControl
{
	protected Scroll _scroll;
    public EnemyArmorDetailsContent() : base("EmptyControlWithBackground")
    {
		_layoutType = LayoutType.Vertical;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		AddTopBorderControl();
        // The scroll must exist before AddJewelBlock runs, because that method adds its children
        // to it.
        _scroll = new Scroll();
        AddUpSpacing();
        AddChild(_scroll);
        AddUpSpacing();
		_scroll.AddChild(IoCSetup.Resolve<EnemyArmorDescriptionBlock>());
		AddJewelBlock();
        _scroll.AddChild(IoCSetup.Resolve<ArmorBonusBlock>());
        UpdateControls();
    }	
	
	protected virtual void AddTopBorderControl()
	{
	}
	
	protected virtual void AddUpSpacing()
	{
		AddChild(new VBottomBorderSpacingControl(12));
	}	
    
    protected virtual void AddJewelBlock()
    {
        _scroll.AddChild(new VBorderSpacingControl(5));
        _scroll.AddChild(new EnemyArmorJewelBlock());
        _scroll.AddChild(new VBorderSpacingControl(5));        
    }

}
