/*
 * A passive header control: the constructor stores a name, an icon name and a completed flag in
 * properties, and there is no logic beyond that.
 */
using EZData;

/// <summary>The header of a group in the quest list: its name and icon.</summary>
public class QuestListCategory : DynamicControl
{
    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly Property<string> _privateIconNameProperty = new Property<string>();
    private readonly Property<bool> _privateCompletedProperty = new Property<bool>();

    /// <summary>
    /// All three values are set at construction. Changing them later goes through the setters,
    /// which write the same Property objects.
    /// </summary>
    public QuestListCategory(string name, string iconName, bool completed)
        : base("Quests/QuestListCategory")
    {
        Name = name;
        IconName = iconName;
        Completed = completed;
    }

    public Property<string> NameProperty { get { return _privateNameProperty; } }
    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    public Property<string> IconNameProperty { get { return _privateIconNameProperty; } }
    public string IconName
    {
        get { return IconNameProperty.GetValue(); }
        set { IconNameProperty.SetValue(value); }
    }

    /// <summary>
    /// Completed is only stored; no code here acts on it.
    /// </summary>
    public Property<bool> CompletedProperty { get { return _privateCompletedProperty; } }
    public bool Completed
    {
        get { return CompletedProperty.GetValue(); }
        set { CompletedProperty.SetValue(value); }
    }
}
