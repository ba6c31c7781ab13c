/// <summary>
/// A list box registered in IoCSetup as the alliance list; it lays its rows out as ListBox does.
/// </summary>
public class HorizontalListBox : ListBox, IAllianceListBox
{
}
