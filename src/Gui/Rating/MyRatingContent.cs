/*
 * Builds the player's own ratings tab. It shows one main (Cities) row and, under a period filter,
 * three rows for Conquest, DefenceCities and Looting. The rows are created empty and are filled
 * only when the UserRatings server event arrives. That event is requested whenever the filter
 * reports a new period. The last step of CreateControls sets the filter to Day to start this
 * cycle. Clean unsubscribes from the event.
 */
using Braredex.Vikings.Server.API;

namespace Gui.Rating
{
    public class MyRatingContent : BackgroundControl
    {
        private ListBox _list;

        private MyFilterBlock _filter;
        /// <summary>
        /// Last period requested. It starts at the enum's default value and prevents a repeat
        /// request for the same period.
        /// </summary>
        private RatingPeriodType _period;

        /// <summary>
        /// The Cities row, kept protected so subclasses can reach it. It is updated only from Day
        /// data.
        /// </summary>
        protected LeaderboardRatingListItem _powerItem;
        private LeaderboardRatingListItem _attackItem;
        private LeaderboardRatingListItem _defenceItem;
        private LeaderboardRatingListItem _resourceItem;

        public MyRatingContent(string prefabName = "BackgroundWithoutShadowControl")
            : base(0,prefabName)
        {
        }

        public override void Clean()
        {
            base.Clean();

            CoreBase.Server.Ratings.UserRatings -= UserRatingsHandler;
        }

        protected virtual void AddTopBorder()
        {
            AddChild<SpacingControl>(new SpacingControl(2, 15));
        }

        protected virtual void AddDescriptionSpacing()
        {
            AddChild<SpacingControl>(new SpacingControl(2, 5));
        }

        protected virtual void AddBottomBorder()
        {
            AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12));
        }

        protected virtual void AddTopListBorder(DynamicControl layout)
        {
            layout.AddChild<SpacingControl>(new SpacingControl(2, 3));
        }

        protected virtual void AddSpacingAfterMainHeader(DynamicControl layout)
        {
            layout.AddChild<SpacingControl>(new SpacingControl(2, 5));
        }

        protected virtual void AddSpacingAfterMainRanking(DynamicControl layout)
        {
            layout.AddChild<SpacingControl>(new SpacingControl(2, 5));
        }

        protected virtual void AddSpacingAfterOtherHeader(DynamicControl layout)
        {
            layout.AddChild<SpacingControl>(new SpacingControl(2, 9));
        }

        protected virtual void AddSpacingAfterOtherFilter(DynamicControl layout)
        {
            layout.AddChild<SpacingControl>(new SpacingControl(2, 4));
        }

        protected override void CreateControls()
        {
            base.CreateControls();

            AddTopBorder();

            AddChild<DynamicControl>(new DynamicControl("Ratings/My/DescriptionBlock"));
            AddDescriptionSpacing();

            _list = new ListBox();
            AddChild(_list);

            AddBottomBorder();

            // The list already sits in the layout, and the spacing and rows below are added inside
            // it, in display order.
            AddTopListBorder(_list);

            var title1 = IoCSetup.Resolve<MyHeaderBlock>(Language.Ranking_Dialog.MainRanking, true);
            _list.AddChild(title1);
            AddSpacingAfterMainHeader(_list);

            _powerItem = IoCSetup.Resolve<LeaderboardRatingListItem>();
            _list.AddChild(_powerItem);
            AddSpacingAfterMainRanking(_list);

            var title2 = IoCSetup.Resolve<MyHeaderBlock>(Language.Ranking_Dialog.OtherRankings, false);
            _list.AddChild(title2);
            AddSpacingAfterOtherHeader(_list);

            _filter = new MyFilterBlock();
            _filter.Changed += FilterChangedHandler;
            _list.AddChild(_filter);
            AddSpacingAfterOtherFilter(_list);

            _attackItem = IoCSetup.Resolve<LeaderboardRatingListItem>();
            _list.AddChild(_attackItem);

            _defenceItem = IoCSetup.Resolve<LeaderboardRatingListItem>();
            _list.AddChild(_defenceItem);

            _resourceItem = IoCSetup.Resolve<LeaderboardRatingListItem>();
            _list.AddChild(_resourceItem);

            // Subscribes before SetFilter so the response to the initial request is handled.
            CoreBase.Server.Ratings.UserRatings += UserRatingsHandler;

            // SetFilter raises Changed, and FilterChangedHandler then requests Day ratings unless
            // _period already equals Day.
            _filter.SetFilter(RatingPeriodType.Day);
        }

        private void FilterChangedHandler(RatingPeriodType period)
        {
            if (_period == period) return;

            _period = period;
            CoreBase.Server.Ratings.GetUserRating(_period);
        }

        private void UserRatingsHandler(Data.UserRatingsEventData data)
        {
            // Cities ratings are read only from Day responses, in line with UsersFilterBlock,
            // which forces Day for Cities. The other three rows follow whatever period was
            // requested.
            if (data.Period == RatingPeriodType.Day) _powerItem.SetUserRating(data.GetRating(RatingType.Cities), RatingType.Cities);
            _attackItem.SetUserRating(data.GetRating(RatingType.Conquest), RatingType.Conquest);
            _defenceItem.SetUserRating(data.GetRating(RatingType.DefenceCities), RatingType.DefenceCities);
            _resourceItem.SetUserRating(data.GetRating(RatingType.Looting), RatingType.Looting);
        }
    }
}
