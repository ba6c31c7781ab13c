/*
 * Contact-comment dialog variant that labels its save button Block and sends the user, with the
 * typed comment, to the server blacklist instead of contacts.
 */
using Braredex.Vikings.Server.API;

public class AddBlacklistUserCommentControl : AddContactUserCommentControl
{
    public AddBlacklistUserCommentControl() { }
    public override void SaveClick()
    {
        var userData = this.Data.Get<Data.UserData>("user");
        
        CoreBase.Server.BlackList.AddBlackuser( userData.Id, DataHelper.GetUserName(userData), CommentText, userData.Photo,userData.Fraction );
        SoundManager.Instance.PlaySoundByName("block_contact_alert", false, string.Empty);
        // Clears the comment and resets captions and counter before going back.
        UpdateControls();
        PanelManager.Back();
    }

    protected override string GetSaveButtonText()
    {
        return Language.Common.Block;
    }

    
}
