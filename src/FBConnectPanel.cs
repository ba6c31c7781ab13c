/*
 * Captioned panel whose flexible content is FBConnectedContent when the Facebook SDK reports a
 * login, and FBNotConnectedContent otherwise; the choice is made once, when controls are created.
 */
using Data;

using Facebook.Unity;

public class FBConnectPanel : CaptionPanel
{
    public FBConnectPanel() { }

    protected override void CreateControls()
    {
        base.CreateControls();
        Caption = Language.FB_Connect_Dialog.Win_Name;
        var content = new DynamicControl("EmptyControlWithBackground");
        content.IsFlexibleHeight = content.IsFlexibleWidth = true;

        this.AddChild<DynamicControl>(content);

        if(FB.IsLoggedIn)
        content.AddChild<FBConnectedContent>( new FBConnectedContent() );
        else
        content.AddChild<FBNotConnectedContent>(new FBNotConnectedContent());
    }
}
