
/*
 * Lays out the shared shape of the social-service panels: a background that holds a description,
 * then a selector whose horizontal row holds the service items. CreateControls wires each item's
 * Clicked event to SocialClicked, which LinkPanel and RestorePanel override to act on the chosen
 * service. The border and spacing hooks are virtual so subclasses can change the layout without
 * rebuilding it.
 */
namespace Social
{
    public class BaseSocialsPanel : CaptionPanel
    {
        protected Description _description;
        protected Selector _selector;
        protected SocialItem _facebook;
        protected SocialItem _gameCenter;
        protected SocialItem _playGames;

        /// <summary>
        /// Subclasses read _description, _selector and the items after calling base.CreateControls,
        /// so an override must call it first.
        /// </summary>
        protected override void CreateControls()
        {
            base.CreateControls();

            AddTopBorder();
            var bg = AddChild<BackgroundControl>();
            AddUpSpacing(bg);
            _description = bg.AddChild<Description>();
            AddSpacingAfterDescription(bg);
            _selector = bg.AddChild<Selector>();

            // The row is added to the selector, whose ContentTransform places its children under
            // the template's "childs" object.
            var horizontal = _selector.AddChild<HorizontalLayout>(new HorizontalLayout(HorizontalAnchor.Center), -1);
            _facebook = horizontal.AddChild<SocialItem>(new SocialItem(CoreBase.Game.SocialManager.Facebook));
            _facebook.Clicked += SocialClicked;
            AddBetweenItemsSpacing(horizontal);
            _playGames = horizontal.AddChild<SocialItem>(new SocialItem(CoreBase.Game.SocialManager.PlayGames));
            _playGames.Clicked += SocialClicked;
        }

        protected virtual void AddUpSpacing(DynamicControl bg)
        {
            bg.AddChild<SpacingControl>(new SpacingControl(0, 13));
        }

        protected virtual void AddSpacingAfterDescription(DynamicControl bg)
        {
            bg.AddChild<SpacingControl>(new SpacingControl(0, 13));
        }

        protected virtual void AddBetweenItemsSpacing(DynamicControl bg)
        {
            bg.AddChild<SpacingControl>(new SpacingControl(20, 0));
        }

        protected virtual void AddTopBorder()
        {
        }

        /// <summary>
        /// Receives the clicked item itself, so one handler serves every service through
        /// item.Social.
        /// </summary>
        protected virtual void SocialClicked(SocialItem item)
        {
        }
    }
}
