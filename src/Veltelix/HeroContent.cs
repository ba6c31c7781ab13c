/*
 * Hero content on the "EmptyControlWithBackground" layout. It adds a TopBorderControl at the top
 * and leaves the top and bottom spacing hooks empty.
 */
namespace Veltelix
{
	public class HeroContent : global::HeroContent
	{
		public HeroContent () : base("EmptyControlWithBackground")
		{
		}

		protected override void TopBorder ()
		{
			this.AddChild<TopBorderControl>(new TopBorderControl(true));
		}

		protected override void AddTopSpacing ()
		{
		}

		protected override void AddBottonSpacing ()
		{
		}
	}
}
