/*
 * Tab for the enemy room. It adds a spacing of 10 and the chat controls on creation, and each time
 * the chat controls are added it loads the stored messages. Messages are created without a member
 * role.
 */
using UnityEngine;
using Braredex.Vikings.Server.API;


public class EnemyKingdomChatTab : BaseChatTab
{
    private VBorderSpacingControl _spacingoControl;

    public EnemyKingdomChatTab() : base(ChatRoomType.Enemy)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _spacingoControl = new VBorderSpacingControl(10);

        AddChild(_spacingoControl);

        AddChatControls();
    }

    protected override void AddChatControls()
    {
        base.AddChatControls();
        // Runs after the base so the message container exists.
        CreateMessages();
    }

    protected override BaseMessage CreateMessage(Data.ChatData message)
    {
        BaseMessage item = IoCSetup.Resolve<BaseMessage>(message, _chatFieldControl);
        return item;
    }
}
