namespace Veltelix
{
	/// <summary>The castle's profile page: its blocks one under another, with no spacing of their own.</summary>
	public class ProfileContainer : global::ProfileContainer
	{
		public ProfileContainer(Data.UserStatistic userStatistic) : base(userStatistic)
		{
		}

		protected override void TopSpacing()
		{
		}

		protected override void ProfileInfoBlockSpacing()
		{
		}

		protected override void TownInfoBlockSpacing()
		{
		}

		protected override void ProfileHeroBlockSpacing()
		{
		}

		protected override void ProfileAllianceBlockSpacing()
		{
		}
	}
}
