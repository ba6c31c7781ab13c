namespace Veltelix
{
	public class ProfileContent : global::ProfileContent
	{
		/// <summary>The player's profile: the top border, then the profile page over a scroll.</summary>
		protected override void FillPanel(Data.UserStatistic stats)
		{
			CleanChilds();
			AddChild(new TopBorderControl(true));
			var scroll = AddChild(new Scroll());
			scroll.AddChild(IoCSetup.Resolve<global::ProfileContainer>(stats));
			Update();
		}
	}
}
