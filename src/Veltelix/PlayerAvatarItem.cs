/*
 * Builds on the ChangePlayerAvatar/PlayerAvatarItem control, and the Id and Url are fixed at
 * construction. CreateControls runs the base setup first and then calls InitAvatar with that url.
 * Selected is a plain wrapper over the EZData SelectedProperty, so reading and writing it goes
 * through the property.
 */
using EZData;

namespace Veltelix
{
	/// <summary>
	/// One avatar of PlayerAvatarContainer: its picture, loaded from the url, and a selection mark.
	/// </summary>
	public class PlayerAvatarItem : ControlWithAvatar
	{
		private readonly Property<bool> _privateSelectedProperty = new Property<bool>();

		public PlayerAvatarItem(int id, string url) : base("ChangePlayerAvatar/PlayerAvatarItem")
		{
			Id = id;
			Url = url;
		}

		public event ParameterHandler<PlayerAvatarItem> Clicked;

		public int Id { get; private set; }

		public string Url { get; private set; }

		public Property<bool> SelectedProperty
		{
			get { return _privateSelectedProperty; }
		}

		public bool Selected
		{
			get { return SelectedProperty.GetValue(); }
			set { SelectedProperty.SetValue(value); }
		}

		protected override void CreateControls()
		{
			base.CreateControls();
			InitAvatar(Url);
		}

		public void Click()
		{
			// With no subscribers Clicked is null, so Click then does nothing.
			if (Clicked != null)
			{
				Clicked(this);
			}
		}
	}
}
