/*
 * Builds the award text for the quest named by PanelData.QuestKey from the game dictionary and
 * records whether the user has completed it. TakeClick then branches on that flag. CreateControls
 * and TakeClick both read the same key, so the block needs a panel whose Data carries it.
 */
using EZData;
using UnityEngine;

/// <summary>
/// The awards of the quest the panel shows (PanelData.QuestKey), and the button that takes them
/// once the quest is completed, or takes the active quest on (back to the city to do it).
/// </summary>
public class QuestAwardBlock : DynamicControl
{
    private readonly Property<string> _privateAwardsTextProperty = new Property<string>();
    private readonly Property<bool> _privateCompletedProperty = new Property<bool>();
    private readonly Property<GameObject> _privateTakeQuestButtonGameObjectProperty = new Property<GameObject>();

    public QuestAwardBlock()
        : base("Quests/QuestAwardBlock")
    {
    }

    public Property<string> AwardsTextProperty { get { return _privateAwardsTextProperty; } }
    public string AwardsText
    {
        get { return AwardsTextProperty.GetValue(); }
        set { AwardsTextProperty.SetValue(value); }
    }

    public Property<bool> CompletedProperty { get { return _privateCompletedProperty; } }
    public bool Completed
    {
        get { return CompletedProperty.GetValue(); }
        set { CompletedProperty.SetValue(value); }
    }

    public Property<GameObject> TakeQuestButtonGameObjectProperty { get { return _privateTakeQuestButtonGameObjectProperty; } }
    public GameObject TakeQuestButtonGameObject
    {
        get { return TakeQuestButtonGameObjectProperty.GetValue(); }
        set { TakeQuestButtonGameObjectProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        DictionaryInfo.QuestBase quest;
        // An unknown key returns early, leaving AwardsText unset and Completed false, so the
        // button then takes the not-completed path.
        if (!CoreBase.Game.Dictionary.Quests.TryGetValue(Data.QuestKey, out quest))
        {
            return;
        }
        // Each award goes on its own line after the header. With two awards the text is
        // "header\nA\nB\n", and the trim drops the last newline. With no awards only the header is
        // left.
        var text = Language.Quests_Dialog.QuestReward + "\n";
        foreach (var award in quest.Awards)
        {
            text += award.GetLocalizedDescription() + "\n";
        }
        AwardsText = text.TrimEnd('\n');
        Completed = CoreBase.Game.User.Quests.GetQuestStatus(quest.Id) == QuestStatus.Completed;
    }

    public void TakeClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        if (Completed)
        {
            CoreBase.Server.Quest.Close(Data.QuestKey);
            PanelManager.Back();
        }
        else
        {
            PanelManager.CloseAll();
        }
    }
}
