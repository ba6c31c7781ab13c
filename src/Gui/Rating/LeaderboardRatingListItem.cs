/*
 * Builds one bindable row of a ratings list, either for a leaderboard entry or for the player's
 * own result in one rating category. The data constructor fills place, name, kingdom text and
 * formatted score from a RatingsData entry, with name, icon, selection and click action chosen by
 * the User or Clan row type. Rows for the player's own results are created empty and then filled
 * by SetUserRating, which switches the type to My, uses a bonus sprite and centers the name.
 * SetImages and ShowInfoClick branch on the same row type, so a My row loads no avatar or crest
 * and opens nothing when clicked.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;
using ServerRatingType = Braredex.Vikings.Server.API.RatingType;

namespace Gui.Rating
{
    public class LeaderboardRatingListItem : RatingListItem
    {
        /// <summary>
        /// Stored as int in ImageType for binding, so the order of these members matters to
        /// whatever reads that value.
        /// </summary>
        private enum IconType
        {
            Unkonwn,
            BonusSprite,
            UserAvatar,
            AllianceGerb
        }

        /// <summary>
        /// Stored as int in RatingPlace. Top3 and Other come from a parsed place, and Undefined is
        /// used only for a player's own row without a valid place.
        /// </summary>
        private enum RatingPlaceType
        {
            Undefined,
            Top3,
            Other
        }

        public enum RatingType
        {
            User,
            Clan,
            My
        }

        /// <summary>
        /// Not readonly because SetUserRating switches it to My after construction.
        /// </summary>
        private RatingType _type;

        protected readonly RatingsData _data;

        public LeaderboardRatingListItem()
            : base("Ratings/ListItem")
        {
        }

        public LeaderboardRatingListItem(RatingsData data, RatingType type) : this()
        {
            _data = data;
            _type = type;

            int place;
            // An unparsable place becomes int.MaxValue and so falls into Other. For example, "2"
            // gives Top3, while "15" or "abc" give Other.
            if (!Helper.ConvertStringToInt(_data.Place, out place)) place = int.MaxValue;

            RatingPlace = place <= 3 ? (int) RatingPlaceType.Top3 : (int) RatingPlaceType.Other;
            Top3 = place <= 3;
            PlaceValue = _data.Place;

            switch (_type)
            {
                case RatingType.User:
                    Nickname = _data.User.Name;
                    ImageType = (int)IconType.UserAvatar;
                    Selected = _data.User.Id == CoreBase.Game.User.Id;
                    break;
                case RatingType.Clan:
                    Nickname = SetAllianceName();
                    ImageType = (int)IconType.AllianceGerb;

                    // When the player has no alliance, Selected is left unchanged, so no clan row
                    // is highlighted.
                    if (CoreBase.Game.User.Alliance != null) Selected = _data.User.Alliance.Id == CoreBase.Game.User.Alliance.Id;

                    break;
                case RatingType.My:
                    break;
            }

            KingdomData kingdom;
            // Reads the kingdom from the Z of the city phantom's point when there is one, or
            // otherwise from the user's location.
            var kingdomId = _data.User.CityPhantom != null ? _data.User.CityPhantom.Point.Z : _data.User.Location.Point.Z;
            CoreBase.Game.KingdomManager.KingdomsById.TryGetValue(kingdomId, out kingdom);
            Information = FormatInformation(kingdom);

            // The score is cast to long and grouped with commas, for example 1234567 becomes
            // "1,234,567".
            Rating = Helper.FormatNumberWithSeparator((long)_data.Rating, ",", false);

            // Leaderboard rows raise the name to leave room for the kingdom line, whereas
            // own-rating rows use NicknameCenterPosition.
            NicknamePosition = NicknameTopPosition;
        }

        #region NicknamePosition Property 

        private readonly Property<Vector3> _privateNicknamePositionProperty = new Property<Vector3>();

        public Property<Vector3> NicknamePositionProperty
        {
            get { return _privateNicknamePositionProperty; }
        }

        public Vector3 NicknamePosition
        {
            get { return NicknamePositionProperty.GetValue(); }
            set { NicknamePositionProperty.SetValue(value); }
        }

        #endregion

        #region ImageType Property

        private readonly Property<int> _privateImageTypeProperty = new Property<int>();

        public Property<int> ImageTypeProperty
        {
            get { return _privateImageTypeProperty; }
        }

        public int ImageType
        {
            get { return ImageTypeProperty.GetValue(); }
            set { ImageTypeProperty.SetValue(value); }
        }

        #endregion

        #region BonusIcon Property

        private readonly Property<string> _privateBonusIconProperty = new Property<string>();

        public Property<string> BonusIconProperty
        {
            get { return _privateBonusIconProperty; }
        }

        public string BonusIcon
        {
            get { return BonusIconProperty.GetValue(); }
            set { BonusIconProperty.SetValue(value); }
        }

        #endregion

        #region RatingPlace Property

        private readonly Property<int> _privateRatingPlaceProperty = new Property<int>();

        public Property<int> RatingPlaceProperty
        {
            get { return _privateRatingPlaceProperty; }
        }

        public int RatingPlace
        {
            get { return RatingPlaceProperty.GetValue(); }
            set { RatingPlaceProperty.SetValue(value); }
        }

        #endregion

        #region DontShowLine Property

        private readonly Property<bool> _privateDontShowLineProperty = new Property<bool>();

        public Property<bool> DontShowLineProperty
        {
            get { return _privateDontShowLineProperty; }
        }

        public bool DontShowLine
        {
            get { return DontShowLineProperty.GetValue(); }
            set { DontShowLineProperty.SetValue(value); }
        }

        #endregion

        public override void ShowInfoClick()
        {
            // Clicks are ignored while Server.BasePlugin.IsWaitCommand is true. My rows have no
            // case below, so clicking them does nothing.
            if (Server.BasePlugin.IsWaitCommand) return;

            switch (_type)
            {
                case RatingType.User:
                    ShowUserStatistics(_data.User.Id);
                    break;
                case RatingType.Clan:
                    ShowAlliancePanel(_data.User.Alliance.Id);
                    break;
            }
        }

        protected virtual Vector3 NicknameTopPosition
        {
            get { return new Vector3(0f, 11f, 0f); }
        }

        protected virtual Vector3 NicknameCenterPosition
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        protected virtual string SetAllianceName()
        {            
            return _data.User.Alliance.Name;
        }


        /// <summary>
        /// Fills this row with the player's own result for one rating category. A null data or an
        /// unparsable place gives place -1.
        /// </summary>
        public void SetUserRating(UserRatingsData data, ServerRatingType ratingType)
        {
            _type = RatingType.My;

            int place;
            if (data == null || !Helper.ConvertStringToInt(data.Place, out place)) place = -1;

            // A place of 0 or less maps to Undefined. Because undefined below tests only place <
            // 0, a parsed place of 0 still shows data.Place as its text.
            if (place <= 0)
            {
                RatingPlace = (int)RatingPlaceType.Undefined;                
            }
            else
            {
                RatingPlace = place <= 3 ? (int) RatingPlaceType.Top3 : (int) RatingPlaceType.Other;
            }
            Top3 = data != null && place >= 1 && place <= 3;            
            var undefined = data == null || place < 0;
            PlaceValue = undefined ? "-" : data.Place;
            
            // When there is no place, the name is the category's "no rating" text; otherwise it is
            // the category name.
            Nickname = undefined ? LanguageHelper.GetNoRatingType(ratingType) : LanguageHelper.GetRatingType(ratingType);
            // Only these four categories get an icon. Any other category leaves BonusIcon as it
            // was.
            switch (ratingType)
            {
                case ServerRatingType.Cities:
                    BonusIcon = "icon_02_power";
                    break;
                case ServerRatingType.Conquest:
                    BonusIcon = "icon_67_uspeshnaja_atack";
                    break;
                case ServerRatingType.DefenceCities:
                    BonusIcon = "icon_12_defence_city_bonus";
                    break;
                case ServerRatingType.Looting:
                    BonusIcon = "icon_63_nagrableno";
                    break;
            }
            NicknamePosition = NicknameCenterPosition;

            Information = string.Empty;

            // When undefined, Cities shows "-" while the other categories show an empty score.
            Rating = undefined ? (ratingType == ServerRatingType.Cities ? "-" : string.Empty) : Helper.FormatNumberWithSeparator((long)data.Rating, ",", false);

            ImageType = (int)IconType.BonusSprite;
        }

        /// <summary>
        /// The first format argument is the kingdom name and the second is the localized "Kingdom"
        /// label, so the label comes first in the output. A missing kingdom shows "UNKNOWN".
        /// </summary>
        protected virtual string FormatInformation(KingdomData kingdom)
        {
            return string.Format("[553615]{1}[-] [8E0802]{0}[-]", kingdom != null ? kingdom.Name : "UNKNOWN", Language.Ranking_Dialog.Kingdom);
        }

        protected override void SetImages()
        {
            base.SetImages();
            // Only User and Clan rows load extra images. My rows rely on the bonus sprite set by
            // SetUserRating.
            switch (_type)
            {
                case RatingType.User:
                    InitAvatar(_data.User.Photo);
                    break;
                case RatingType.Clan:
                    InitGerb(_data.User.Alliance);
                    break;
            }
        }
    }
}
