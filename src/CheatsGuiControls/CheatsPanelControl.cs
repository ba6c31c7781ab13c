using UnityEngine;

namespace CheatsGuiControls
{
	/// <summary>
	/// Base of the debug panel's controls: their prefabs lie under "CheatsPanel/", and each keeps at
	/// least MinimalSize in the layout.
	/// </summary>
	public class CheatsPanelControl : DynamicControl
	{
		/// <summary>
		/// A zero component sets no minimum.
		/// </summary>
		public readonly Point MinimalSize = new Point();

		public CheatsPanelControl(string prefabName) : base("CheatsPanel/" + prefabName)
		{
		}

		public override Point PreferableSize
		{
			get
			{
				var size = base.PreferableSize;
				return new Point(Mathf.Max(size.X, MinimalSize.X), Mathf.Max(size.Y, MinimalSize.Y));
			}
		}
	}
}
