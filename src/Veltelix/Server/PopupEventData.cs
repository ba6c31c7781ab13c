/*
 * Overrides the base popup text formatting with fixed colors. The Set methods wrap text in NGUI
 * color tags, where [RRGGBB] starts a color and [-] reverts to the previous one.
 * GetColorByItemClass maps each material class to a hex code.
 */
using Braredex.Vikings.Server.API;
using Server;
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix.Server
{
	public class PopupEventData : global::Server.PopupEventData
	{
		public PopupEventData(SocketEventData data)
			: base(data)
		{
		}

		protected override string SetCountText(string text)
		{
			return "[C6C2C2]" + text + "[-]";
		}

		protected override string SetTextWithMainColor(string text)
		{
			return "[8f9198]" + text + "[-]";
		}

		protected override string SetTextWithItemColor(string text)
		{
			return "[C6C2C2]" + text + "[-]";
		}

		protected override string SetMultiItemNotificationText(string text)
		{
			return "[8f9198]" + text + "[-]";
		}

		protected override string GetItemColor()
		{
			return "C6C2C2";
		}

		protected override string GetTextColor()
		{
			return "8f9198";
		}

		protected override string GetColorByItemClass(MaterialClassType classType)
		{
			switch (classType)
			{
				case MaterialClassType.Legendary:
					return "886720";
				case MaterialClassType.Epic:
					return "8c0eab";
				case MaterialClassType.Magic:
					return "004ec2";
				case MaterialClassType.Unusual:
					return "1b7e20";
				case MaterialClassType.Usual:
					return "c1c1bf";
				case MaterialClassType.Simple:
					return "666665";
				// Unlisted classes fall back to the item color from GetItemColor.
				default:
					return GetItemColor();
			}
		}
	}
}
