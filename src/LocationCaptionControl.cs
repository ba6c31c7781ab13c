/*
 * Sets the caption text for a world-map location and offers a bookmark button. UpdateControls
 * picks the text in priority order: kingdoms-war naming, then names drawn from a populated
 * location, then an explicit text or a kingdom-cell fallback, and finally a special revenge name
 * that overrides all of these. Bookmarking opens the edit-bookmark dialog for the current point.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class LocationCaptionControl : DialogCaptionControl
    {
        /// <summary>
        /// Explicit caption given at construction. When set, it replaces the location-derived
        /// names, but not the revenge-location name applied last.
        /// </summary>
        private readonly string _text;

        private readonly Property<bool> _privateBookmarkIsEnableProperty = new Property<bool>();

        /// <summary>
        /// The base gets a null text; the real caption is assigned in UpdateControls from _text or
        /// the location.
        /// </summary>
        public LocationCaptionControl(string text = null, bool bookmarksIsEnable = true)
            : base(null, "LocationCaption")
        {
            _text = text;
            BookmarkIsEnable = bookmarksIsEnable;
        }

        public Property<bool> BookmarkIsEnableProperty
        {
            get { return _privateBookmarkIsEnableProperty; }
        }

        [Value]
        public bool BookmarkIsEnable
        {
            get { return BookmarkIsEnableProperty.GetValue(); }
            set { BookmarkIsEnableProperty.SetValue(value); }
        }

        [ValueCommand]
        public void BookmarkClick()
        {
            // Uses the point currently stored in Data, so the dialog edits the location shown by
            // this caption.
            var point = Data.WorldLocationPoint;
            PanelManager.ShowWorldLocationEditBookmarkDialog(Data.WorldLocation, false, point);
        }

        protected override void UpdateControls()
        {
            var location = Data.WorldLocation;
            CompetitionMonsterData info = null;
            // Monster information is looked up only for monster-attack locations. A monster attack
            // with no information therefore falls through to the fallback branch below.
            if (location != null && !DataHelper.IsEmptyLocation(location) && location.Data.Type == LocationType.MonsterAttack)
            {
                info = CoreBase.Game.CompetitionsManager.GetMonsterInformation(location.Data.MonsterId, location.Data.MonsterTimeId);
            }
            // Only without an explicit text: the owner sees the generic kingdoms-war location
            // name, anyone else sees the occupied caption.
            if (string.IsNullOrEmpty(_text) && location != null && location.Data != null && location.Data.Type == LocationType.KingdomsWarLocation)
            {
                Text = location.Data.User != null && location.Data.User.Id == CoreBase.Game.User.Id
                           ? Language.Locations.Name[(int)LocationType.KingdomsWarLocation]
                           : Language.KingdomsWar.LocationOccupiedCaption;
            }
            else if ((location != null && !DataHelper.IsEmptyLocation(location) &&
                 (location.Data.Type != LocationType.MonsterAttack || info != null)))
            {
                // An UnduplicatingMonsterAttack with no explicit text leaves Text unchanged here.
                if (!string.IsNullOrEmpty(_text))
                {
                    Text = _text;
                }
                else if (location.Data.Type != LocationType.UnduplicatingMonsterAttack)
                {
                    // Resource locations are named by their type, other locations by their own
                    // name; the next lines can replace this.
                    Text = DataHelper.IsResourceLocation(location) ? Language.Locations.Name[(int)location.Data.Type] : location.Data.Name;
                    if (DataHelper.IsMonsterResourceLocation(location))
                    {
                        Text = location.Data.MonsterLocationNames[LanguageInitializer.currentLang];
                    }
                    else if (location.Data.Type == LocationType.MonsterAttack && info != null)
                    {
                        // When the monster has no name for the current language the caption
                        // becomes empty.
                        Text = info.Names.ContainsKey(LanguageInitializer.currentLang) ? info.Names[LanguageInitializer.currentLang] : string.Empty;
                    }
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(_text))
                {
                    Text = _text;
                }
                else
                {
                    // No usable location: the name comes from the kingdom cell at the point's X
                    // and Y, with Z picking the kingdom.
                    var point = Data.WorldLocationPoint;
                    var kindom = CoreBase.Game.KingdomManager.KingdomsById[point.Z].GetSkin();
                    // Cell value 0 also disables the bookmark button, and nothing in this class
                    // enables it again.
                    if (kindom != null && KingdomHelper.GetKingdom(Data.WorldLocationPoint.Z).cellType[Data.WorldLocationPoint.X, Data.WorldLocationPoint.Y] == 0)
                    {
                        BookmarkIsEnable = false;
                        Text = Language.Locations.Name[1];
                    }
                    else
                        Text = kindom != null && kindom.cellType[point.X, point.Y] == 2
                                   ? Language.Locations_Dialog.MillennialForest
                                   : Language.Locations.Name[1];
                }
            }
            // Revenge locations override every text set above, including an explicit _text.
            if (location != null && DataHelper.IsSpecialRevengeLocation(location.Data))
            {
                Text = Language.KingdomsWar.LocationName[(int)location.Data.Type];
            }
            // Called last so the base control works with the final Text.
            base.UpdateControls();
        }
    }
