/*
 * Extends the hero equipment block with bindable properties for a max-experience flag and two
 * button positions. SetHeroLevel looks up the next hero level. When none exists, the bar is full
 * and shows the maximum text; otherwise it shows current over required experience. UpdateControls
 * runs the base update, then places the name and skin buttons according to HeroFantomVisible.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;

namespace Veltelix
{
	public class HeroEquipmentBlock : global::HeroEquipmentBlock
	{
		/// <summary>
		/// Bindable backing stores; the plain properties below read and write through them.
		/// </summary>
		private readonly EZData.Property<bool> _privateIsMaximumExpProperty = new EZData.Property<bool>();
		private readonly EZData.Property<UnityEngine.Vector3> _privateNameButtonPositionProperty = new EZData.Property<UnityEngine.Vector3>();
		private readonly EZData.Property<UnityEngine.Vector3> _privateSkinButtonPositionProperty = new EZData.Property<UnityEngine.Vector3>();

		public EZData.Property<bool> IsMaximumExpProperty
		{
			get { return _privateIsMaximumExpProperty; }
		}

		public bool IsMaximumExp
		{
			get { return IsMaximumExpProperty.GetValue(); }
			set { IsMaximumExpProperty.SetValue(value); }
		}

		public EZData.Property<UnityEngine.Vector3> NameButtonPositionProperty
		{
			get { return _privateNameButtonPositionProperty; }
		}

		public UnityEngine.Vector3 NameButtonPosition
		{
			get { return NameButtonPositionProperty.GetValue(); }
			set { NameButtonPositionProperty.SetValue(value); }
		}

		public EZData.Property<UnityEngine.Vector3> SkinButtonPositionProperty
		{
			get { return _privateSkinButtonPositionProperty; }
		}

		public UnityEngine.Vector3 SkinButtonPosition
		{
			get { return SkinButtonPositionProperty.GetValue(); }
			set { SkinButtonPositionProperty.SetValue(value); }
		}

		protected override void ButtonClickSound()
		{
			global::SoundManager.Instance.PlaySoundByName("tap_knobe_a", string.Empty);
		}

		protected override void SetHeroLevel(CityData city)
		{
			DictionaryInfo.HeroLevel heroLevel;
			// No entry for the next level means the hero is already at the top level.
			if (!Game.Dictionary.HeroLevels.TryGetValue(Level + 1, out heroLevel))
			{
				ExpSliderValue = 1;
				ExpText = Language.Common.Maximum;
				ExpMaxText = string.Empty;
				Slash = string.Empty;
				IsMaximumExp = true;
			}
			else
			{
				// The float cast avoids integer division; for example, 1500 of 2000 needed gives
				// 0.75.
				ExpSliderValue = (float) (city.Hero.Xp) / heroLevel.Xp;
				ExpText = Helper.FormatNumberWithSeparator(city.Hero.Xp);
				ExpMaxText = Helper.FormatNumberWithSeparator(heroLevel.Xp);
				Slash = "/";
				IsMaximumExp = false;
			}
		}

		protected override void UpdateControls()
		{
			base.UpdateControls();

			// With HeroFantomVisible the buttons go to y 303 and 174; otherwise to y 400 and 224,
			// always at x -102.
			if (HeroFantomVisible)
			{
				NameButtonPosition = new UnityEngine.Vector3(-102, 303);
				SkinButtonPosition = new UnityEngine.Vector3(-102, 174);
			}
			else
			{
				NameButtonPosition = new UnityEngine.Vector3(-102, 400);
				SkinButtonPosition = new UnityEngine.Vector3(-102, 224);
			}
		}
	}
}
