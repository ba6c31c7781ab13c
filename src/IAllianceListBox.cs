/// <summary>
/// The list that holds alliance rows; IoCSetup registers HorizontalListBox for it.
/// </summary>
public interface IAllianceListBox
{
}
