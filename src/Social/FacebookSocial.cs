namespace Social
{
	using System;
	using System.Collections.Generic;
	using Braredex.Vikings.Server.API;
	using Facebook.Unity;

	/// <summary>
	/// Facebook as a link service. The SDK is started by FacebookManager.Init; until it is, a login
	/// fails at once. Data carries the user id ("fid") and the access token ("fat"), the keys
	/// FacebookPlugin sends them under.
	/// </summary>
	public class FacebookSocial : Social
	{
		private static readonly string[] Permissions = { "public_profile", "email" };

		public override BindingService Service
		{
			get { return BindingService.Facebook; }
		}

		public override string Name
		{
			get { return Language.Common.FacebookBtn; }
		}

		public override string ImagePath
		{
			get { return "Social/facebook"; }
		}

		public override string AvatarUrl
		{
			get { return CoreBase.Game.FacebookManager.UserAvatarURL; }
		}

		public override bool IsLinked
		{
			get { return CoreBase.Game.SocialManager.IsFacebookLinked; }
		}

		public override bool IsAuthenticated
		{
			get { return FB.IsLoggedIn; }
		}

		public override void Login(Action<bool> callback)
		{
			if (!FB.IsInitialized)
			{
				callback(false);
				return;
			}

			FB.LogInWithReadPermissions(Permissions, result => callback(FB.IsLoggedIn && string.IsNullOrEmpty(result.Error)));
		}

		public override void Logout()
		{
			if (FB.IsLoggedIn)
				FB.LogOut();
		}

		public override void RequestData(Action<bool> callback)
		{
			var token = FB.IsLoggedIn ? AccessToken.CurrentAccessToken : null;
			if (token == null)
			{
				callback(false);
				return;
			}

			this.Data = new Dictionary<string, string>();
			this.Data["fid"] = token.UserId;
			this.Data["fat"] = token.TokenString;
			callback(true);
		}
	}
}
