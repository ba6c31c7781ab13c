/// <summary>
/// Component that holds one Template string set on the object.
/// </summary>
public class GUITemplate : UnityEngine.MonoBehaviour
{
    public string Template;
}
