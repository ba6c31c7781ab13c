/*
 * Shows whether the player is signed in to Google Play Games and offers the connect button only
 * when they are not. The state is read from GoogleAchievementManager when the controls are
 * created, and read again after each sign-in attempt reports back through SignInHandler.
 */
using EZData;
using UnityEngine;

/// <summary>The sign-in state of Google Play Games and the button that signs in.</summary>
public class GoogleSignInContent : DynamicControl
{
	private readonly Property<string> _privateStatusProperty = new Property<string>();
	private readonly Property<bool> _privateConnectVisibleProperty = new Property<bool>();

	public GoogleSignInContent()
		: base("GooglePlay/GoogleSignInContent")
	{
	}

	public Property<string> StatusProperty { get { return _privateStatusProperty; } }
	public string Status { get { return StatusProperty.GetValue(); } set { StatusProperty.SetValue(value); } }

	public Property<bool> ConnectVisibleProperty { get { return _privateConnectVisibleProperty; } }
	public bool ConnectVisible { get { return ConnectVisibleProperty.GetValue(); } set { ConnectVisibleProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		UpdateState();
	}

	private void UpdateState()
	{
		var signedIn = GoogleAchievementManager.IsSignedIn;
		// Both texts come from the Google Play dialog strings, and ConnectVisible is always the
		// inverse of the signed-in flag.
		Status = signedIn ? Language.GooglePlay_Dialog.PlayerConnectToGP_Text : Language.GooglePlay_Dialog.PlayerNoConnectedToGP_Text;
		ConnectVisible = !signedIn;
	}

	public void ConnectClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		GoogleAchievementManager.TryToSignIn(SignInHandler);
	}

	private void SignInHandler(bool success)
	{
		if (success)
		{
			// A successful sign-in is remembered in PlayerPrefs under "GoogleSignIn".
			PlayerPrefs.SetString("GoogleSignIn", "ok");
		}
		else
		{
			PanelManager.OpenWarningDialog(Language.GooglePlay_Dialog.ErrorConnection_Text);
		}
		// The result can arrive when the control is no longer created, so the state is refreshed
		// only while it still is.
		if (IsCreated)
		{
			UpdateState();
		}
	}
}
