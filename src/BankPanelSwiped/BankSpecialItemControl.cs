/*
 * Shows one present item inside a bank offer: its name, a fixed more-info text, an "x"-prefixed
 * count formatted with "," separators, and an icon. The info button opens the skin boost dialog,
 * which is resolved through IoCSetup and receives the present under "presentData". Press start and
 * press end toggle the click effect. The prefab is supplied by the caller.
 */
using Data;
using EZData;
using Assets.Scripts.Dialogs;
using static Language;

namespace BankPanelSwiped
{
	using UnityEngine;

	public class BankSpecialItemControl : DynamicControl
	{
		private readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();
		public Property<Texture2D> IconTextureProperty
		{
			get { return _privateIconTextureProperty; }
		}
		public Texture2D IconTexture
		{
			get { return IconTextureProperty.GetValue(); }
			set { IconTextureProperty.SetValue(value); }
		}

		private readonly Property<string> _privateItemNameProperty = new Property<string>();
		public Property<string> ItemNameProperty
		{
			get { return _privateItemNameProperty; }
		}
		public string ItemName
		{
			get { return ItemNameProperty.GetValue(); }
			set { ItemNameProperty.SetValue(value); }
		}

		private readonly Property<string> _privateDetailInfoTextProperty = new Property<string>();
		public Property<string> DetailInfoTextProperty
		{
			get { return _privateDetailInfoTextProperty; }
		}
		public string DetailInfoText
		{
			get { return DetailInfoTextProperty.GetValue(); }
			set { DetailInfoTextProperty.SetValue(value); }
		}

		private readonly Property<string> _privateCountTextProperty = new Property<string>();
		public Property<string> CountTextProperty
		{
			get { return _privateCountTextProperty; }
		}
		public string CountText
		{
			get { return CountTextProperty.GetValue(); }
			set { CountTextProperty.SetValue(value); }
		}

		private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
		public Property<bool> ClickEffectEnableProperty
		{
			get { return _privateClickEffectEnableProperty; }
		}
		public bool ClickEffectEnable
		{
			get { return ClickEffectEnableProperty.GetValue(); }
			set { ClickEffectEnableProperty.SetValue(value); }
		}
		
		/// <summary>
		/// Set once in the constructor; read by CreateControls for display and by InfoBtnClick for
		/// the dialog.
		/// </summary>
		private readonly Data.PresentData _presentData;
		
		public BankSpecialItemControl(PresentData present, string prefab) : base(prefab)
		{
			_presentData = present;
		}

		public void InfoBtnClick()
		{
			SoundManager.Instance.PlaySoundByName("click_base", string.Empty);

			var parameters = new PanelData();
			parameters.Set("presentData", _presentData);

			// The dialog type is resolved at run time, and the present reaches it only through the
			// "presentData" entry.
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<ActiveCitySkinBoostDialog>(), parameters);
		}

		public void InfoBtnOnPressStart()
		{
			ClickEffectEnable = true;
		}

		public void InfoBtnOnPressEnd()
		{
			ClickEffectEnable = false;
		}

		protected override void CreateControls()
		{
			base.CreateControls();

			ItemName = Items.Name[_presentData.ItemId];
			DetailInfoText = Bank_Dialog.MoreInfoOnItemBonuses;
			CountText = "x" + Helper.FormatNumberWithSeparator(_presentData.Value, ",", false);

			// The icon is requested only when the item dictionary has the id; otherwise
			// IconTexture stays unset while the name and count still show.
			if (CoreBase.Game.Dictionary.Items.ContainsKey(_presentData.ItemId))
			{
				SetImage(IconTextureProperty, CoreBase.Game.Dictionary.Items[_presentData.ItemId].IconURL, false);
			}
		}
	}
}
