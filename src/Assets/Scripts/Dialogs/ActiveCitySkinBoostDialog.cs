
/*
 * Builds a compact dialog about the current city skin. A caption sits on the dialog itself, while
 * the description, the bonus block resolved through IoCSetup and the close button sit inside a
 * modal background, separated by spacers. Each piece is passed to AddCompactControl so the base
 * class adds its height to the dialog height. The spacing helpers are virtual, so subclasses can
 * change the gaps without rebuilding the sequence.
 */
namespace Assets.Scripts.Dialogs
{
    internal class ActiveCitySkinBoostDialog : CompactDialog
    {
        public ActiveCitySkinBoostDialog()
            : base("EmptyDialogWithShading")
        {}


        // Controls
        protected override void CreateControls()
        {
            base.CreateControls();

            AddCaption();

            // The background itself is not registered as compact, so only the controls added to it
            // count toward the height.
            ModalBackground bg = this.AddChild<ModalBackground>(new ModalBackground());

			// The order of these calls is the top-to-bottom order of the dialog content.
			AddTopBorder(bg);
			AddCompactControl(bg.AddChild<CurrentCitySkinDescriptionControl>());
			AddDescriptionSpacing(bg);
            AddCompactControl(bg.AddChild<CurrentCitySkinBonusBlockControl>(IoCSetup.Resolve<CurrentCitySkinBonusBlockControl>()));
            AddBonusBlockSpacing(bg);
            AddCompactControl(bg.AddChild<CurrentCitySkinInfoCloseButton>());
		    AddBottomSpacing(bg);

            // Update is handed to Helper.Wait1Frame rather than called directly, and only after
            // every compact control has been registered.
            Helper.Wait1Frame(Update);
        }
        protected virtual DynamicControl AddCaption()
        {
			return AddCompactControl(this.AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.Common.ItemInfo)));
        }
		protected virtual DynamicControl AddTopBorder(DynamicControl bg)
		{
			return AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(3)));
		}
		protected virtual DynamicControl AddDescriptionSpacing(DynamicControl bg)
		{
            return AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(3)));
		}
        protected virtual DynamicControl AddBonusBlockSpacing(DynamicControl bg)
        {
            return AddCompactControl(bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(3)));
        }
		protected virtual DynamicControl AddBottomSpacing(DynamicControl bg)
		{
			return AddCompactControl(bg.AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(30)));
		}
    }
}
