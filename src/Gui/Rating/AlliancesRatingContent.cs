/*
 * Shows the alliance leaderboard tab as a paged list that can be narrowed by a name filter.
 * CreateControls builds the filter block, hint tile, list and empty-result text, subscribes to the
 * shared Ratings server event and requests the first page. Each response for alliances on the Day
 * period appends rows, advances _index and shows or removes the load-more control by comparing
 * _index with the server total. A filter change resets _index and the list and requests again, and
 * the load-more control requests the next page from the same _index. Clean must run to unsubscribe
 * from the server event.
 */
using EZData;
using Braredex.Vikings.Server.API;

namespace Gui.Rating
{
    public class AlliancesRatingContent : BackgroundControl
    {
        /// <summary>
        /// Holds both the rating rows and, while more pages remain, the load-more control as its
        /// last child.
        /// </summary>
        private ListBox _list;
        private LoadMoreControl _loadMore;
        private TextWithOrnament _noResultText;
        private AllianceInfoTile _infoTile;

        /// <summary>
        /// The filter actually sent to the server. It changes only when the typed text is empty or
        /// has at least 3 characters.
        /// </summary>
        private string _filter;
        /// <summary>
        /// Number of rows received so far, used as the offset of the next request.
        /// </summary>
        private int _index;
        /// <summary>
        /// The last text typed, kept even when it is too short to search. This lets a repeat of the
        /// same short text be ignored.
        /// </summary>
        private string _filterText = string.Empty;

        public AlliancesRatingContent(string prefabName = "BackgroundWithoutShadowControl")
            : base(0,prefabName)
        {
        }

        protected ListBox List
        {
            get { return _list; }
        }

        public override void Clean()
        {
            base.Clean();

            // Pairs with the subscription in CreateControls, so a cleaned tab no longer receives
            // rating responses.
            CoreBase.Server.Ratings.Ratings -= RatingsHandler;
        }

        protected virtual void AddTopBorder()
        {
            AddChild<SpacingControl>(new SpacingControl(2, 15));
        }

        protected virtual void AddFilterSpacing()
        {
            AddChild<SpacingControl>(new SpacingControl(2, 3));
        }

        protected virtual void AddTitleSpacing()
        {
            AddChild<SpacingControl>(new SpacingControl(2, 3));
        }

        protected virtual void AddBottomSpacing()
        {
            AddChild<VBottomBorderSpacingControl>(new VBottomBorderSpacingControl(12));
        }

        /// <summary>
        /// Builds one clan-type row per received entry. _loadMore is passed with each row and is
        /// null before the first page.
        /// </summary>
        protected virtual void AddItemsList(Data.RatingsEventData data)
        {
            for (var i = 0; i < data.List.Count; i++)
            {
                var item = data.List[i];
                // Rows are resolved through IoCSetup with the entry and RatingType.Clan, which
                // selects the alliance name, crest and alliance-panel click behaviour.
                _list.AddChild<LeaderboardRatingListItem>(IoCSetup.Resolve<LeaderboardRatingListItem>(item, LeaderboardRatingListItem.RatingType.Clan), _loadMore);
            }
        }

        protected override void CreateControls()
        {
            base.CreateControls();

            AddTopBorder();

            var filter = AddChild<AlliancesFilterBlock>();
            filter.Changed += FilterChangedHandler;

            AddFilterSpacing();

            _infoTile = AddChild<AllianceInfoTile>();
            // Stays hidden until a filter of 1 or 2 characters is typed.
            _infoTile.Text = Language.Message.YouHaveToEnterAtLeast3Symbols;
            _infoTile.Visible = false;

            AddTitleSpacing();

            // DisableInvisibleItems works with ItemVisibleChangedHandler so rows scrolled out of
            // view can hide their content.
            _list = new ListBox { DisableInvisibleItems = true };
            _list.ItemVisibleChanged += ItemVisibleChangedHandler;
            AddChild(_list);

            _noResultText = new TextWithOrnament(string.Empty, "[838181]", "Common/TextWithOrnament");
            _noResultText.Visible = false;
            _noResultText.IsFlexibleHeight = _noResultText.IsFlexibleWidth = true;
            AddChild(_noResultText);

            AddBottomSpacing();

            // Subscribes before FillList so the response to the first request is handled.
            CoreBase.Server.Ratings.Ratings += RatingsHandler;

            FillList();
        }

        private void ShowLoadMore()
        {
            // Guard so repeated pages that still leave more rows do not add a second load-more
            // control.
            if (_loadMore != null) return;

            _loadMore = new LoadMoreControl(Language.Mail_Dialog.ShowFullList, Language.Mail_Dialog.LoadingMessages);
            _loadMore.Clicked += LoadMoreClickedHandler;
            _list.AddChild(_loadMore);
        }

        private void HideLoadMore()
        {
            if (_loadMore == null) return;

            _loadMore.Clean();
            _loadMore = null;
        }

        private void ItemVisibleChangedHandler(DynamicControl control, bool visible)
        {
            var item = control as RatingListItem;
            if (item == null) return;

            item.SetContentVisible(visible);
        }

        private void FilterChangedHandler(string filter)
        {
            // The comparison ignores case, so changing "Odin" to "odin" triggers no new request.
            if (string.Compare(filter, _filterText, System.StringComparison.InvariantCultureIgnoreCase) == 0) return;

            _filterText = filter;

            // For 1 or 2 characters, only the hint is shown and the current list and _filter stay
            // as they were. An empty string skips this branch and reloads the unfiltered list.
            if (!string.IsNullOrEmpty(_filterText) && _filterText.Length < 3)
            {
                _infoTile.Visible = true;
                return;
            }
            _infoTile.Visible = false;

            _filter = _filterText;
            _index = 0;
            // Dropped without Clean because CleanChilds on the next line removes it from the list
            // along with the rows.
            _loadMore = null;
            _list.CleanChilds();
            _list.ScrollToPosition(0);

            FillList();
        }

        private void FillList()
        {
            // An empty filter asks for the normal Day leaderboard. Otherwise the server filters by
            // name. Both use _index as the offset and RatingsPanel.REQUEST_COUNT as the page size.
            if (string.IsNullOrEmpty(_filter))
            {
                CoreBase.Server.Ratings.GetRatings(RatingType.Alliances, RatingPeriodType.Day, _index, RatingsPanel.REQUEST_COUNT);
            }
            else
            {
                CoreBase.Server.Ratings.GetFilteredRatings(_filter, _index, RatingsPanel.REQUEST_COUNT);
            }
        }

        private void RatingsHandler(Data.RatingsEventData data)
        {
            // The Ratings event is shared, so responses for other types or periods are ignored
            // here.
            if (data.Type != RatingType.Alliances || data.Period != RatingPeriodType.Day) return;

            LockUpdate(true);
            // The scroll position is saved and then restored after the rows are appended, so that
            // loading a page does not jump the view.
            var scrollPosition = _list.ScrollAbsolutePosition;

            // The no-result text replaces the list only for a filtered search with zero total. An
            // empty unfiltered leaderboard still shows the list.
            if (data.Total == 0 && data.Type == RatingType.Alliances && !string.IsNullOrEmpty(_filter))
            {
                var message = string.Format(Language.Ranking_Dialog.ForRequestNNoClansFound, "[c6c2c2]\"" + _filter + "\"[-]");
                _noResultText.Text = string.Format("[838181]{0}[-]", message);
                _noResultText.Visible = true;
                _list.Visible = false;
            }
            else
            {
                _noResultText.Visible = false;
                _list.Visible = true;

                _index += data.Count;
                AddItemsList(data);

                // Example with a page size of 20 and a total of 45: _index becomes 20 and then 40,
                // so the control stays; at 45 it is removed.
                if (_index < data.Total)
                {
                    ShowLoadMore();
                }
                else
                {
                    HideLoadMore();
                }
            }

            LockUpdate(false);

            _list.ScrollToPosition(scrollPosition);
        }

        private void LoadMoreClickedHandler()
        {
            FillList();
        }
    }
}
