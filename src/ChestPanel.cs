/*
 * Dialog that hosts a ChestBlock under an optional caption added by subclasses. Cleaning it also
 * tells the common GUI that the chest has closed.
 */
using JetBrains.Annotations;
using UnityEngine;

public class ChestPanel : DynamicDialog
{
    public ChestPanel()
        : this("EmptyDialogWithShading")
    {}

    protected ChestPanel(string prefabName)
        :base(prefabName,null)
    {
    }

	protected virtual void AddCaption()
	{}


    // Controls
    protected override void CreateControls()
    {
        base.CreateControls();

        AddCaption();
        AddChild(IoCSetup.Resolve<ChestBlock>());
    }

    public override void Clean()
    {
        base.Clean();
        Ngui.gui.Common.CloseChest();
    }
}
