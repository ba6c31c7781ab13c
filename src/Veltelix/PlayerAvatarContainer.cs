using System.Collections.Generic;

namespace Veltelix
{
	/// <summary>
	/// The avatars the player can choose from: the Facebook picture first when logged in to
	/// Facebook and it has one, then the game's own avatars 1 to AvatarsCount. Clicking one marks it
	/// and raises ItemSelected with its number (the Facebook picture is AvatarsCount + 1) and url.
	/// </summary>
	public class PlayerAvatarContainer : DynamicControl
	{
		public const int AvatarsCount = 10;

		private readonly bool _isFacebookLoggedIn;
		private readonly List<PlayerAvatarItem> _items = new List<PlayerAvatarItem>();

		public event Parameter2Handler<int, string> ItemSelected;

		public PlayerAvatarContainer(bool isFacebookLoggedIn) : base("ChangePlayerAvatar/PlayerAvatarContainer")
		{
			_isFacebookLoggedIn = isFacebookLoggedIn;
		}

		protected override void CreateControls()
		{
			_layoutType = LayoutType.Horizontal;
			base.CreateControls();

			var facebookAvatar = CoreBase.Game.FacebookManager.UserAvatarURL;
			if (_isFacebookLoggedIn && !string.IsNullOrEmpty(facebookAvatar))
			{
				AddItem(AvatarsCount + 1, facebookAvatar);
			}
			for (int i = 1; i <= AvatarsCount; i++)
			{
				AddItem(i, UserManager.GetAvatarPath(i));
			}
		}

		public override void Clean()
		{
			foreach (var item in _items)
			{
				item.Clicked -= ItemClickedHandler;
			}
			_items.Clear();
			base.Clean();
		}

		private void AddItem(int id, string url)
		{
			var item = AddChild(new PlayerAvatarItem(id, url));
			item.Clicked += ItemClickedHandler;
			_items.Add(item);
		}

		private void ItemClickedHandler(PlayerAvatarItem item)
		{
			foreach (var other in _items)
			{
				other.Selected = other == item;
			}
			if (ItemSelected != null)
			{
				ItemSelected(item.Id, item.Url);
			}
		}
	}
}
