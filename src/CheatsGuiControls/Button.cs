/*
 * Cheats-panel button with a bindable caption and a minimum height of 50. Click raises Clicked
 * with the button itself as the argument, and does nothing when no handler is attached.
 */
using EZData;

namespace CheatsGuiControls
{
	public class Button : CheatsPanelControl
	{
		private readonly Property<string> _privateCaptionProperty = new Property<string>();
		public Button(string caption, string prefabName = "Button") : base(prefabName)
		{
			Caption = caption;
			MinimalSize.Y = 50;
		}

		public event ParameterHandler<Button> Clicked;

		public Property<string> CaptionProperty
		{
			get
			{
				return this._privateCaptionProperty;
			}
		}

		public string Caption
		{
			get
			{
				return this.CaptionProperty.GetValue();
			}

			set
			{
				this.CaptionProperty.SetValue(value);
			}
		}

		public void Click()
		{
			if (Clicked != null)
			{

				Clicked(this);
			}
		}
	}
}
