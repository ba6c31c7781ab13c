/*
 * Builds the avatar-change block. After the base controls, it fills the item strip and seeds the
 * old and new avatar URLs with the user's current one. It then sets the label and button texts and
 * adds an avatar picker. Each pick replaces the new URL and reloads the preview.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

namespace Veltelix
{
	class ChangePlayerAvatarBlock : global::ChangePlayerAvatarBlock
	{
		private PlayerAvatarContainer _avatarContainer;

		/// <summary>
		/// Does nothing here; the shown avatar changes only through ItemSelectedHandler.
		/// </summary>
		protected override void SetSelectedAvatar(int num)
		{
		}

		protected override void CreateControls()
		{
			base.CreateControls();
			CreateBottomBlock();

			// Both URLs start as the current avatar; only a picker selection changes the new one.
			_oldAvatarUrl = _newAvatarUrl = Game.User.Avatar;
			Helper.LoadUserAvatar(_newAvatarUrl, MainAvatarProperty);
			SelectAvatarLabel = Language.AcquaintanceWithPlayer_Dialog.Icon;
			BuyAndUseButtonText = Language.Common.BuyAndApply;
			UseButtonText = Language.Common.Apply;
			CreateAvatarContainer();
		}

		private void CreateAvatarContainer()
		{
			// The picker is told whether the player is logged in to Facebook.
			_avatarContainer = AddChild(new PlayerAvatarContainer(Facebook.Unity.FB.IsLoggedIn));
			_avatarContainer.ItemSelected += ItemSelectedHandler;
			AddChild(new VBorderSpacingControl(168));
		}

		private void CreateBottomBlock()
		{
			var itemInfo = DataHelper.GetItemInfo(ItemType.ChangeUserAvatar, false);
			var wallet = DataHelper.GetUserItem(ItemType.ChangeUserAvatar);

			SetImage(ImageProperty, itemInfo.IconURL);
			// A missing wallet entry counts as zero, so hasItem is false and the count reads "
			// x0".
			var itemCount = (wallet != null) ? wallet.Count : 0;
			hasItem = itemCount > 0;
			Count = Language.Items_Store_Dialog.PlayerHas2 + " x" + Helper.FormatNumberWithSeparator(itemCount);
			Price = itemInfo.RealMoney;
			// The item name sits in bold name tags inside the rename colour, which the trailing
			// "[-]" closes.
			ChangeAvatarItemDescription = ChangePlayerNameBlockConst.RenameColor + string.Format(Language.Stronghold_Dialog.WithHelpOfItemNYouAtAnyMomentCanChangeYourIcon, ChangePlayerNameBlockConst.NamePrefix + Language.Items.Name[itemInfo.Id] + ChangePlayerNameBlockConst.NameSuffix) + "[-]";
		}

		private void ItemSelectedHandler(int id, string url)
		{
			CoreBase.Log("New Avatar url = " + url);
			_newAvatarUrl = url;
			Helper.LoadUserAvatar(url, MainAvatarProperty);
		}
	}
}
