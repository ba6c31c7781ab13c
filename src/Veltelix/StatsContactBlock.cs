namespace Veltelix
{
	/// <summary>The player screen's block, unblock and contact buttons; the unblock question has its close button, as the other player dialogs' questions do.</summary>
	public class StatsContactBlock : global::StatsContactBlock
	{
		public override bool UnblockContactCloseButtonVisible { get { return true; } }
	}
}
