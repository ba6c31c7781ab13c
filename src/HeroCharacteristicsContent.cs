using System;
using System.Text;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The hero's characteristics: every skill bonus the hero has, with its value. The bonuses of a
/// saved set (Data "setId") are those of the hero wearing it. Subclasses set the spacing and the
/// size of the groups.
/// </summary>
public class HeroCharacteristicsContent : DynamicControl
{
	public HeroCharacteristicsContent()
		: base("EmptyControl")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;
		AddTopSpacing();
		var scroll = AddChild<Scroll>();
		AddBigScrollSpacing(scroll);

		var hero = CoreBase.Game.User.GetCity(Data.CityId).Hero;
		var lines = new StringBuilder();
		var count = 0;
		foreach (HeroSkillsType type in Enum.GetValues(typeof(HeroSkillsType)))
		{
			if (type == HeroSkillsType.Undefined)
			{
				continue;
			}
			var value = DataHelper.GetHeroBonusValue(type, hero);
			if (Math.Abs(value) < 0.0001f)
			{
				continue;
			}
			lines.AppendLine(string.Format("{0}: +{1}%", (string)Language.ReportsStatisticsDialog.heroSkill[(int)type], Math.Round(value, 1)));
			count++;
		}
		var item = new HeroCharacteristicsCategoryItem(Language.Units_Dialog.Characteristics, lines.ToString().TrimEnd(), count);
		CategoryItemResize(item);
		scroll.AddChild(item);
		CategoryBottomSpacing(scroll, item);
		AddSmallScrollSpacing(scroll);
		AddBottomSpacing();
	}

	protected virtual void AddTopSpacing()
	{
	}

	protected virtual void CategoryItemResize(HeroCharacteristicsCategoryItem categoryItem)
	{
	}

	protected virtual void CategoryBottomSpacing(Scroll scroll, HeroCharacteristicsCategoryItem categoryItem)
	{
	}

	protected virtual void AddBigScrollSpacing(Scroll scroll)
	{
	}

	protected virtual void AddSmallScrollSpacing(Scroll scroll)
	{
	}

	protected virtual void AddBottomSpacing()
	{
	}
}
