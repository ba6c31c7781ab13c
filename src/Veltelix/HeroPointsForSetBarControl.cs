/*
 * Adds bindable top and points texts to the set points bar. SetTitleText shows a congratulation
 * title and puts the separator-formatted points into the saving template. SetTopText colours the
 * current-slot template and inserts the previous level value in a second colour.
 */
namespace Veltelix
{
	public class HeroPointsForSetBarControl : global::HeroPointsForSetBarControl
	{
		private readonly EZData.Property<string> _privateTopTextProperty = new EZData.Property<string>();
		private readonly EZData.Property<string> _privatePointsTextProperty = new EZData.Property<string>();

		public EZData.Property<string> TopTextProperty
		{
			get { return _privateTopTextProperty; }
		}

		public string TopText
		{
			get { return TopTextProperty.GetValue(); }
			set { TopTextProperty.SetValue(value); }
		}

		public EZData.Property<string> PointsTextProperty
		{
			get { return _privatePointsTextProperty; }
		}

		public string PointsText
		{
			get { return PointsTextProperty.GetValue(); }
			set { PointsTextProperty.SetValue(value); }
		}

		protected override void SetTitleText(float points)
		{
			Title = Language.SetHero.CongratulationsEarl_Text;
			// Points are grouped with separators before going into the template.
			PointsText = string.Format(Language.SetHero.SavingPoints, Helper.FormatNumberWithSeparator(points));
		}

		protected override void SetTopText()
		{
			TopText = string.Format("[909BB0]" + Language.SetHero.CurrentSlot + "[-]", "[c2c6c6]" + PrevLevelValue);
		}
	}
}
