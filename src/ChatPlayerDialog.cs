/*
 * Dialog of 569 by 642 that BaseMessage opens for a chat author. A caption is added first, then a
 * ChatPlayerBlock built from the dialog's panel data, which carries the chat record and input
 * field.
 */
using UnityEngine;

public class ChatPlayerDialog : DynamicDialog
{
    private DialogCaptionControl caption;
    private ChatPlayerBlock block;
    public ChatPlayerDialog() : base("EmptyDialogWithShading", new Point(569, 642))
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        CreateDialogCaprion();
        CreatePlayerBlock();
    }

    private void CreatePlayerBlock()
    {
        block = new ChatPlayerBlock(Data);
        AddChild(block);
    }

    protected virtual void CreateDialogCaprion()
    {
        caption = new DialogCaptionControl(null, null);
        caption.Text = Language.Chat_Dialog.Connected_Win_Name;
        AddChild(caption);
    }
}
