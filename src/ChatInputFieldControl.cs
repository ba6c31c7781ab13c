/*
 * Chat input field that sends its trimmed text to the server chat for the room type given at
 * construction, then clears the field and plays a click sound. Sends to the alliance room are
 * dropped while the user has no alliance. The InputFieldsEnabled setter switches the colliders
 * gathered in CreateControls, and does nothing if it is called before CreateControls.
 */
using Braredex.Vikings.Server.API;
using UnityEngine;

public class ChatInputFieldControl : MailInputFieldControl
{
    private readonly int _roomId;
    private readonly ChatRoomType _roomType;

    private Collider[] _colliders;

    public ChatInputFieldControl(ChatRoomType type, int id = 0)
    {
        _roomType = type;
        _roomId = id;
    }

    public override void SendClicked()
    {
        if (_roomType == ChatRoomType.Alliance)
        {
            if (CoreBase.Game.User.Alliance == null)
            {
                return;
            }
        }

        string message = string.IsNullOrEmpty(CurrentText) ? string.Empty : CurrentText.Trim();
        if (string.IsNullOrEmpty(message))
        {
            return;
        }

        CoreBase.Server.Chat.SendMessage(message, _roomType);
        this.CurrentText = string.Empty;

        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The true argument includes inactive children, so colliders that are hidden at creation
        // time are still toggled later.
        _colliders = Instance.GetComponentsInChildren<Collider>(true);
    }

    public bool InputFieldsEnabled
    {
        set
        {
            if (_colliders == null)
            {
                return;
            }

            for (int i = 0; i < _colliders.Length; i++)
            {
                _colliders[i].enabled = value;
            }
        }
    }
}
