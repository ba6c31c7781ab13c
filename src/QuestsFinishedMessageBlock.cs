/*
 * Full-size text block showing the localized all-quests-finished message through a bindable Text
 * property; QuestListPanel shows it once every quest is finished.
 */
using EZData;

public class QuestsFinishedMessageBlock : DynamicControl
{
    private readonly Property<string> _privateTextProperty = new Property<string>();

    public QuestsFinishedMessageBlock()
        : base("Common/TextMessageBlock")
    {
        IsFlexibleWidth = IsFlexibleHeight = true;

        Text = Language.Quests.TemporaryText_AllQuestsMade;
    }

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get
        {
            return TextProperty.GetValue();
        }
        set
        {
            TextProperty.SetValue(value);
        }
    }
}
