/*
 * A row for one dictionary quest. SetContent fills the name and icon, plus a pair of flags that
 * shows either the award button or the arrow, never both. Click opens QuestPanel for the quest's
 * Id, while AwardClick asks the server to close a completed quest. Both handlers do nothing when
 * no quest was given, so a row built with null shows an empty name and ignores taps.
 */
using EZData;
using UnityEngine;

/// <summary>
/// One quest of the quest list: its icon and name, an arrow that opens the quest, and for a
/// completed quest the button that takes its award.
/// </summary>
public class QuestListItem : DynamicControl
{
    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly Property<string> _privateIconNameProperty = new Property<string>();
    private readonly Property<bool> _privateShowAwardButtonProperty = new Property<bool>();
    private readonly Property<bool> _privateArrowEnableProperty = new Property<bool>();
    private readonly Property<GameObject> _privateAwardButtonGameObjectProperty = new Property<GameObject>();
    private readonly Property<GameObject> _privateTutorialRectGameObjectProperty = new Property<GameObject>();

    /// <summary>
    /// The short form passes completed as false and an empty icon name, so the row shows the arrow
    /// and the quest's own icon.
    /// </summary>
    public QuestListItem(DictionaryInfo.QuestBase quest, bool isCompleted)
        : this(quest, isCompleted, false, string.Empty)
    {
    }

    public QuestListItem(DictionaryInfo.QuestBase quest, bool isCompleted, bool completed, string iconName)
        : base("Quests/QuestListItem")
    {
        SetContent(quest, isCompleted, completed, iconName);
    }

    public DictionaryInfo.QuestBase Quest { get; private set; }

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

    public Property<bool> ShowAwardButtonProperty { get { return _privateShowAwardButtonProperty; } }
    public bool ShowAwardButton
    {
        get { return ShowAwardButtonProperty.GetValue(); }
        set { ShowAwardButtonProperty.SetValue(value); }
    }

    public Property<bool> ArrowEnableProperty { get { return _privateArrowEnableProperty; } }
    public bool ArrowEnable
    {
        get { return ArrowEnableProperty.GetValue(); }
        set { ArrowEnableProperty.SetValue(value); }
    }

    public Property<GameObject> AwardButtonGameObjectProperty { get { return _privateAwardButtonGameObjectProperty; } }
    public GameObject AwardButtonGameObject
    {
        get { return AwardButtonGameObjectProperty.GetValue(); }
        set { AwardButtonGameObjectProperty.SetValue(value); }
    }

    public Property<GameObject> TutorialRectGameObjectProperty { get { return _privateTutorialRectGameObjectProperty; } }
    public GameObject TutorialRectGameObject
    {
        get { return TutorialRectGameObjectProperty.GetValue(); }
        set { TutorialRectGameObjectProperty.SetValue(value); }
    }

    /// <summary>
    /// A completed quest shows its award button in place of the arrow. isCompleted (so named by the
    /// recommended item's caller, true for every quest of the list) gates nothing: each item opens.
    /// </summary>
    public void SetContent(DictionaryInfo.QuestBase quest, bool isCompleted, bool completed, string iconName)
    {
        Quest = quest;
        // A null quest gives an empty name rather than throwing.
        Name = quest != null ? quest.Name : string.Empty;
        // A caller's icon name overrides the quest's, and an empty one falls back to quest.Icon.
        // For example, iconName "" with a quest whose Icon is "q1" gives "q1", while "gold" gives
        // "gold". With no quest, the given name is kept even when it is empty.
        IconName = string.IsNullOrEmpty(iconName) && quest != null ? quest.Icon : iconName;
        ShowAwardButton = completed;
        ArrowEnable = !completed;
    }

    public void Click()
    {
        // Taps are ignored while another panel is opening, so a quick second tap does not open a
        // second quest panel.
        if (Quest == null || PanelManager.Instance.IsPanelOpening)
        {
            return;
        }
        SoundManager.Instance.PlaySoundByName("click_base");
        var data = new PanelData();
        data.QuestKey = Quest.Id;
        // The concrete panel type comes from IoCSetup rather than from QuestPanel directly.
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<QuestPanel>(), data);
    }

    /// <summary>Takes the award of a completed quest.</summary>
    public void AwardClick()
    {
        // ShowAwardButton guards the server call, so only a row built as completed can close its
        // quest.
        if (Quest == null || !ShowAwardButton)
        {
            return;
        }
        SoundManager.Instance.PlaySoundByName("click_base");
        CoreBase.Server.Quest.Close(Quest.Id);
    }
}
