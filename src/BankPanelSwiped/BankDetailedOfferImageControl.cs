/*
 * Shows the banner of one proposal: a title and a web-loaded image bound for the prefab. Both are
 * filled once in CreateControls from the ProposalData given to the constructor.
 */
using UnityEngine;
using EZData;

namespace BankPanelSwiped
{
	public class BankDetailedOfferImageControl : DynamicControl
	{
		private readonly ProposalData _proposalData;

		private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

		private readonly EZData.Property<Texture2D> _privateBannerImageProperty = new EZData.Property<Texture2D>();

		public BankDetailedOfferImageControl(ProposalData proposalData) : base("BankPanelSwiped/BankDetailedOfferPanel/BankDetailedOfferImageControl")
		{
			_proposalData = proposalData;
		}

        public EZData.Property<string> TitleProperty
        {
            get
            {
                return _privateTitleProperty;
            }
        }

        public string Title
        {
            get
            {
				return TitleProperty.GetValue();
            }
            set
            {
				TitleProperty.SetValue(value);
            }
        }

		public EZData.Property<Texture2D> BannerImageProperty
		{
			get
			{
				return _privateBannerImageProperty;
			}
		}

		public Texture2D BannerImage
		{
			get
			{
				return BannerImageProperty.GetValue();
			}
			set
			{
				BannerImageProperty.SetValue(value);
			}
		}

		protected override void CreateControls()
		{
			base.CreateControls();

            // Titles are keyed by lowercased language code, so the current language is lowercased
            // before lookup; with no entry for it the product id is shown instead.
            Title = _proposalData.Titles.ContainsKey(LanguageInitializer.currentLang.ToLower())
                ? _proposalData.Titles[LanguageInitializer.currentLang.ToLower()]
                : _proposalData.ProductId.ToString();
            // The texture is loaded by Helper.LoadWebTexture into BannerImageProperty, so the
            // bound image is filled by that helper rather than assigned here.
            Helper.LoadWebTexture(_proposalData.ImgUrl, BannerImageProperty, null, this, true);
		}
	}
}
