/*
 * Supplies the fixed game key "throne" to the support ticket panel.
 */
namespace Veltelix
{
	public class SupportTicketPanel : global::SupportTicketPanel
	{
		protected override string GameKey()
		{
			return "throne";
		}
	}
}
