/*
 * Modal warning-question block with two bindable strings, a warning caption and a message. Each is
 * exposed both as an EZData Property for binding and as a plain string wrapper. The control sets
 * neither text itself, so whoever shows it must assign both.
 */
using EZData;

public class WarningQuestionControl : DialogControl
{
    private readonly Property<string> _privateWarningCaptionProperty = new Property<string>();
    private readonly Property<string> _privateMessageCaptionProperty = new Property<string>();

    public WarningQuestionControl()
        : base("EnemyPlayerPanel/Modal/WarningQuestionBlock")
    {
    }

    public Property<string> WarningCaptionProperty { get { return this._privateWarningCaptionProperty; } }
    public string WarningCaption
    {
        get
        {
            return WarningCaptionProperty.GetValue();
        }
        set
        {
            WarningCaptionProperty.SetValue(value);
        }
    }

    public Property<string> MessageCaptionProperty { get { return this._privateMessageCaptionProperty; } }
    public string MessageCaption
    {
        get
        {
            return MessageCaptionProperty.GetValue();
        }
        set
        {
            MessageCaptionProperty.SetValue(value);
        }
    }
}
