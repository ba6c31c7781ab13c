using SimpleJson;

/// <summary>
/// Each getter reads the language table on every access, so the text follows whatever table is
/// loaded at that moment.
/// </summary>
public class XBuildings_Store_Dialog
{
    public string WindowName { get { return (string)Language.listId["id872"]; } }   //Покупка здания
    public string RequirementNotComplete { get { return (string)Language.listId["id873"]; } }   //Требования для выполнения вылазки не выполнены.
}
