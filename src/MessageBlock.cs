/*
 * Block that shows one bindable text, using the "Common/TextMessageBlock" prefab when no prefab
 * name is given.
 */
using EZData;

public class MessageBlock : BaseBlock
{
    private readonly Property<string> _privateTextProperty = new Property<string>();
    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }
    public string Text
    {
        get { return this.TextProperty.GetValue(); }
        set { this.TextProperty.SetValue(value); }
    }

	public MessageBlock(string text, string prefabName = null) : base(!string.IsNullOrEmpty(prefabName) ? prefabName : "Common/TextMessageBlock")
    {
        Text = text;
    }
}
