/*
 * Shows who owns a reinforcement. For a player this is name, city coordinates, power and avatar;
 * for a wonder location it is the wonder's title, coordinates and small icon. CreateControls fills
 * the bound text properties once, choosing a layout by the location's IsWonder flag. PositionClick
 * moves the kingdom view to that same location.
 */
using EZData;
using DictionaryInfo;
using UnityEngine;
using Data;

public class ReinforceInfoBlock : DynamicControl
{
    private readonly ReinforceData _reinforce;
    public ReinforceInfoBlock(ReinforceData reinforce) 
        : base("Common/ReinforceInfoBlock")
    {
        _reinforce = reinforce;
    }

    public Property<string> NameTextProperty = new Property<string>();
    public string NameText
    {
        get { return NameTextProperty.Value; }
        set { NameTextProperty.Value = value; }
    }

    public Property<string> NameValueProperty = new Property<string>();
    public string NameValue
    {
        get { return NameValueProperty.Value; }
        set { NameValueProperty.Value = value; }
    }

    public Property<string> PositionTextProperty = new Property<string>();
    public string PositionText
    {
        get { return PositionTextProperty.Value; }
        set { PositionTextProperty.Value = value; }
    }

    public Property<string> PositionValueProperty = new Property<string>();
    public string PositionValue
    {
        get { return PositionValueProperty.Value; }
        set { PositionValueProperty.Value = value; }
    }

    public Property<string> MightTextProperty = new Property<string>();
    public string MightText
    {
        get { return MightTextProperty.Value; }
        set { MightTextProperty.Value = value; }
    }

    public Property<string> MightValueProperty = new Property<string>();
    public string MightValue
    {
        get { return MightValueProperty.Value; }
        set { MightValueProperty.Value = value; }
    }

    public Property<Texture2D> AvatarProperty = new Property<Texture2D>();
    public Texture2D Avatar
    {
        get { return AvatarProperty.Value; }
        set { AvatarProperty.Value = value; }
    }

    public Property<string> WonderTextProperty = new Property<string>();
    public string WonderText
    {
        get { return WonderTextProperty.Value; }
        set { WonderTextProperty.Value = value; }
    }

    public Property<bool> IsWonderProperty = new Property<bool>();
    public bool IsWonder
    {
        get { return IsWonderProperty.Value; }
        set { IsWonderProperty.Value = value; }
    }
    
    public void PositionClick()
    {
        // Does nothing when the user or location is unknown. Otherwise it copies the location's X,
        // Y and Z into a new Point for navigation.
        if (_reinforce.User == null || _reinforce.User.Location == null) return;

        Point wonderCoord = new Point(_reinforce.User.Location.Point.X, _reinforce.User.Location.Point.Y, _reinforce.User.Location.Point.Z);
        CoreBase.Game.KingdomManager.NavigateToLocation(wonderCoord);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Unlike PositionClick, this reads User.Location without a null check, so the
        // reinforcement must carry a user with a location.
        LocationData _userLoc = _reinforce.User.Location;
        IsWonder = _userLoc.IsWonder;

        if (_userLoc.IsWonder)
        {
            // The wonder branch blanks the name and power captions and values and leaves NameValue
            // unset. The avatar is the icon of the wonder tied to the location's kingdom.
            NameText = "";
            WonderText = Language.Locations.Name[10].Value;
            PositionText = Language.Bookmarks_Dialog.Coordinates;
            MightText = "";
            MightValue = "";
            Wonder wonder = DataHelper.GetWonderByKingdom(_userLoc.KingdomId);
            SetImage(AvatarProperty, wonder.EmailIconSmall, false);
        }
        else
        {
            // The player branch labels the rows player, city and power. Power gets thousands
            // separators, and the avatar is loaded from the user.
            NameText = Language.Embassy_Dialog.Player;
            WonderText = "";
            PositionText = Language.Embassy_Dialog.City;                              
            MightText = Language.Embassy_Dialog.Power;
            NameValue = DataHelper.GetUserName(_reinforce.User);
            MightValue = Helper.FormatNumberWithSeparator(_reinforce.User.PowerTotal);
            Helper.LoadUserAvatar(_reinforce.User, AvatarProperty);
        }
        // Coordinates are written in both branches from the same Point that PositionClick
        // navigates to.
        PositionValue = Helper.CoordToUIString(_userLoc.Point, true);
    }
}
