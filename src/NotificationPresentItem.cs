/// <summary>
/// Shows one reward icon's amount; SetValue replaces its label's text.
/// </summary>
public class NotificationPresentItem : UnityEngine.MonoBehaviour
{
    public UILabel ValueLabel;
    
    public void SetValue(string value)
    {
        ValueLabel.text = value;
    }
}
