using UnityEngine;

/// <summary>
/// Asks the player to rate the game with one to five stars. The rating goes to the server with
/// the reason the server asked for it; a star with an address (main.json's "rate") opens it.
/// </summary>
public class RateUsContent : DynamicControl
{
	public const string ReasonKey = "reason";

	public static string OneStarUrl;
	public static string TwoStarUrl;
	public static string ThreeStarUrl;
	public static string FourStarUrl;
	public static string FiveStarUrl;

	public RateUsContent()
		: base("RateUs/RateUsContent")
	{
	}

	public void OneStarClick() { Rate(1, OneStarUrl); }
	public void TwoStarClick() { Rate(2, TwoStarUrl); }
	public void ThreeStarClick() { Rate(3, ThreeStarUrl); }
	public void FourStarClick() { Rate(4, FourStarUrl); }
	public void FiveStarClick() { Rate(5, FiveStarUrl); }

	public void LaterClick()
	{
		SoundManager.Instance.PlaySoundByName("window_close");
		PanelManager.Back();
	}

	private void Rate(int stars, string url)
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		CoreBase.Server.User.RateUs(stars, Data.Get<int>(ReasonKey));
		PanelManager.Back();
		if (!string.IsNullOrEmpty(url))
		{
			Application.OpenURL(url);
		}
	}
}
