/*
 * Shows one armor's details in a captioned panel, after checking whether the saved armor still
 * exists among the user's stored armor and the hero's equipped armor. UpdateWarning must run
 * before the content is created, because it writes "isRed" and "isYellow" into the panel data that
 * the content and warning blocks read. When the armor is not found, a bottom control with a craft
 * button is added.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;

public class HeroSetArmorDetailsPanel : CaptionPanel
{
	private bool _isRed = false;
	private bool _isYellow = false;

    protected DynamicControl Background;

    public HeroSetArmorDetailsPanel() : base() { }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;

        Caption = (string) Language.Armors.Armors_Name[Data.ArmorData.Id];

        TopBorder();

		UpdateWarning();

        Background = AddChild<BackgroundControl>();
		Background.AddChild(IoCSetup.Resolve<HeroSetArmorDetailsContent>());
		if (_isRed)
		{
			AddSpacing();
			Background.AddChild(new HeroSetArmorBottomControl());
			AddSpacing();
		}
    }

    protected virtual void TopBorder()
    {
    }

    protected virtual void AddSpacing()
    {
        Background.AddChild(new VBorderSpacingControl(7));
    }

	/// <summary>
	/// Both flags start from false on every call, so a repeat call never keeps an earlier result.
	/// </summary>
	private void UpdateWarning()
	{
		_isYellow = false;
		_isRed = false;

		ArmorData armorData = Data.Get<ArmorData>("armorData");

		HeroData hero = CoreBase.Game.User.CurrentCity.Hero;
		Dictionary<int, ArmorData> armor = CoreBase.Game.User.Armor;
		List<ArmorData> heroArmor = new List<ArmorData>();

		// Builds one list: the values of the user's armor dictionary first, then the hero's
		// equipped armors.
		foreach(KeyValuePair<int, ArmorData> data in armor)
		{
			heroArmor.Add(data.Value);
		}
		for (int i = 0; i < hero.Armors.Count; ++i)
			heroArmor.Add(hero.Armors[i]);

		ArmorData findedArmor = null;

		// Red means no armor in the list shares the StringKey. Yellow means a match was found but
		// the scan ended without one whose StringKeyJewelries also matches, since the loop stops
		// at the first full match. For example, with two key matches where the first differs and
		// the second is equal, the loop breaks with yellow false.
		for(int i = 0; i < heroArmor.Count; ++i)
		{
			var savedArmor = heroArmor[i];
			if (savedArmor.StringKey.Equals(armorData.StringKey))
			{
				findedArmor = savedArmor;
				if (savedArmor.StringKeyJewelries.Equals(armorData.StringKeyJewelries))
				{
					_isYellow = false;
					break;
				}
				else
				{
					_isYellow = true;
				}
			}
		}
		if (findedArmor == null)
		{
			_isRed = true;
		}

		Data.Set("isRed", _isRed);
		Data.Set("isYellow", _isYellow);
	}
}
