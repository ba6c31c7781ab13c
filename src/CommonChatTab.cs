/*
 * Tab for the common room. It builds chat controls at once with a top spacing of 40, loads stored
 * messages, and creates messages without a member role. RemoveChatControls also removes and cleans
 * the spacing.
 */
using Braredex.Vikings.Server.API;

public class CommonChatTab : BaseChatTab
{
    protected SpacingControl _spacingControl;

    public CommonChatTab()
        : base(ChatRoomType.Common) { }

    protected override void CreateControls()
    {
        base.CreateControls();
        AddChatControls();
        CreateMessages();
    }

    protected virtual void AddHeader()
    {
        // Only creates the spacing; AddChatControls adds it as a child before the base controls.
        _spacingControl = new VBorderSpacingControl(40);
    }

    protected override void AddChatControls()
    {
        AddHeader();
        AddChild(_spacingControl);
        base.AddChatControls();
    }

    protected override void RemoveChatControls()
    {
        if (_spacingControl != null)
        {
            RemoveChild(_spacingControl);
            _spacingControl.Clean();
        }

        _spacingControl = null;
        base.RemoveChatControls();
    }

    protected override BaseMessage CreateMessage(Data.ChatData message)
    {
        // Messages are resolved without a role argument.
        BaseMessage item = IoCSetup.Resolve<BaseMessage>(message, _chatFieldControl);
        return item;
    }
}
