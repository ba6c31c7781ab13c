namespace Veltelix
{
	/// <summary>Mail list layout: a top border, nothing around the scroll.</summary>
	public class MailListHelper : IMailListHelper
	{
		public void AddTopBorder(DynamicControl list)
		{
			list.AddChild(new TopBorderControl(true));
		}

		public void AddScrollBorder(DynamicControl list)
		{
		}
	}
}
