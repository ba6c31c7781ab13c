/*
 * Adapts the Google Play Games platform to the Social base. Sign-in, sign-out and the auth state
 * go straight to PlayGamesPlatform, and the linked state comes from the game's SocialManager.
 * RequestData needs a successful Login first, because the auth code is only fetched for an
 * authenticated player.
 */
namespace Social
{
	using System;
	using System.Collections.Generic;
	using Braredex.Vikings.Server.API;
	using GooglePlayGames;

	/// <summary>
	/// Google Play Games as a link service. Data carries the server auth code of the signed-in
	/// player under "sac".
	/// </summary>
	public class PlayGamesSocial : Social
	{
		public override BindingService Service
		{
			get { return BindingService.PlayGames; }
		}

		public override string Name
		{
			get { return Language.Common.GooglePlayBtn; }
		}

		public override string ImagePath
		{
			get { return "Social/play_games"; }
		}

		public override bool IsLinked
		{
			get { return CoreBase.Game.SocialManager.IsPlayGamesLinked; }
		}

		public override bool IsAuthenticated
		{
			get { return PlayGamesPlatform.Instance.IsAuthenticated(); }
		}

		public override void Login(Action<bool> callback)
		{
			PlayGamesPlatform.Instance.Authenticate(callback);
		}

		public override void Logout()
		{
			PlayGamesPlatform.Instance.SignOut();
		}

		public override void RequestData(Action<bool> callback)
		{
			// If the player is not signed in or there is no code, callback(false) runs and Data is
			// left as it was; otherwise Data is replaced, not merged.
			var code = this.IsAuthenticated ? PlayGamesPlatform.Instance.GetServerAuthCode() : null;
			if (string.IsNullOrEmpty(code))
			{
				callback(false);
				return;
			}

			this.Data = new Dictionary<string, string>();
			this.Data["sac"] = code;
			callback(true);
		}
	}
}
