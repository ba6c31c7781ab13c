/*
 * Builds a building type selection dialog of fixed size with a caption and a type block resolved
 * with the dialog's bound data.
 */
using EZDataBinding;

public class SelectBuildingTypeDialog : DynamicDialog
{
    public SelectBuildingTypeDialog() : base("EmptyDialogWithShading", new Point(569, 710))
    {
    }

    /// <summary>
    /// Lets a caller choose the prefab while keeping the same size.
    /// </summary>
    public SelectBuildingTypeDialog(string prefabName) : base(prefabName, new Point(569, 710))
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        AddChild(new DialogCaptionControl(Language.WatchTower_Dialog.BuildingType));

        AddChild(IoCSetup.Resolve<SelectBuildingTypeBlock>(Data));
    }
}
