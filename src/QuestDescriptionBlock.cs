/*
 * When the controls are built, looks up the quest for PanelData.QuestKey in the game dictionary
 * and copies its name and icon name into the properties.
 */
using EZData;

/// <summary>The name and icon of the quest the panel shows (PanelData.QuestKey).</summary>
public class QuestDescriptionBlock : DynamicControl
{
    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly Property<string> _privateIconNameProperty = new Property<string>();

    public QuestDescriptionBlock()
        : base("Quests/QuestDescriptionBlock")
    {
    }

    /// <summary>
    /// Each text has a Property object and a plain accessor over it, so setting Name writes the
    /// Property the view is given.
    /// </summary>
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

    protected override void CreateControls()
    {
        base.CreateControls();
        DictionaryInfo.QuestBase quest;
        // A key missing from the dictionary leaves Name and IconName at their defaults rather than
        // failing.
        if (CoreBase.Game.Dictionary.Quests.TryGetValue(Data.QuestKey, out quest))
        {
            Name = quest.Name;
            IconName = quest.Icon;
        }
    }
}
