/// <summary>
/// Dialog that reads the AssaultData stored under ASSAULT_DATA_KEY in its Data. It shows an
/// attention caption above an AssaultStartControl resolved through IoCSetup for that assault.
/// </summary>
public class AssaultStartDialog: DynamicDialog
{
    public const string ASSAULT_DATA_KEY = "assaultData";
    private AssaultData _assaultData;
    protected AssaultStartDialog(string prefab, Point p)
        : base(prefab, p)
    {
    }

    public AssaultStartDialog()
        : this("EmptyDialogWithShading", null)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _assaultData = Data.Get<AssaultData>(ASSAULT_DATA_KEY);

        AddChild(new DialogCaptionControl(Language.Message.Attention));
        AddChild(IoCSetup.Resolve<AssaultStartControl>(_assaultData));
    }
}
