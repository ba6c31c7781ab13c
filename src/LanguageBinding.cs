/// <summary>
/// Writes GetText into this object's UILabel, and does nothing when no UILabel is attached.
/// </summary>
public class LanguageBinding : StaticLanguageBinding
{
    protected override void TranslateInternal()
    {
        UILabel label = GetComponent<UILabel>();
        if (label == null)
        {
            return;
        }
        label.text = GetText();
    }
}
