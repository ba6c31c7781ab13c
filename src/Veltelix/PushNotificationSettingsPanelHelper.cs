namespace Veltelix
{
	/// <summary>Push settings layout: a top border over a background, 7-unit gaps between rows.</summary>
	public class PushNotificationSettingsPanelHelper : IPushNotificationSettingsPanelHelper
	{
		public DynamicControl AddBackground(DynamicControl panel)
		{
			panel.AddChild(new TopBorderControl(true));
			return panel.AddChild(new BackgroundControl());
		}

		public void AddSeparator(DynamicControl list)
		{
			list.AddChild(new VBorderSpacingControl(7));
		}
	}
}
