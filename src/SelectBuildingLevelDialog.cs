/*
 * Builds a level selection dialog titled from the "ActiveLevels" model in the bound data and
 * filled by a block resolved with the same data.
 */
using EZDataBinding;

public class SelectBuildingLevelDialog : DynamicDialog
{
    public SelectBuildingLevelDialog() : base("EmptyDialogWithShading", new Point(569, 710))
    {
    }

    /// <summary>
    /// The default uses the title of the model's levels group; subclasses can override it to title
    /// the dialog another way.
    /// </summary>
    protected virtual string GetCaptionText(LocationLevelsModel content)
    {
        return content.LevelsGroup.Title;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        LocationLevelsModel content = Data.Get<LocationLevelsModel>("ActiveLevels");

        DialogCaptionControl caption = new DialogCaptionControl(GetCaptionText(content));
        AddChild(caption);

        SelectBuildingLevelBlock block = IoCSetup.Resolve<SelectBuildingLevelBlock>(Data);
        AddChild(block);
    }

}
