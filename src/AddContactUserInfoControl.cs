/*
 * Read-only card for the user stored under data key "user". UpdateControls fills the localized
 * captions, display name, city position, alliance label and avatar. Clicked moves the kingdom view
 * to that user's location. Position is write-only and splits one Point into a formatted string and
 * separate X and Y values, so prefab bindings can use either form.
 */
using Braredex.Vikings.Server.API;
using EZData;


using UnityEngine;

public class AddContactUserInfoControl : DialogControl
{
    private readonly Property<string> _privateAllianceCaptionProperty = new Property<string>();
    private readonly Property<string> _privateLocationCaptionProperty = new Property<string>();
    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly Property<string> _privateAllianceProperty = new Property<string>();
    private readonly Property<string> _privatePositionProperty = new Property<string>();
    private readonly Property<int> _privatePositionXProperty = new Property<int>();
    private readonly Property<int> _privatePositionYProperty = new Property<int>();
    private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();

    public AddContactUserInfoControl()
        : base("EnemyPlayerPanel/Modal/UserInfoBlock")
    {
    }

    public Property<string> AllianceCaptionProperty { get { return this._privateAllianceCaptionProperty; } }
    public string AllianceCaption
    {
        get
        {
            return AllianceCaptionProperty.GetValue();
        }
        set
        {
            AllianceCaptionProperty.SetValue(value);
        }
    }

    public Property<string> LocationCaptionProperty { get { return this._privateLocationCaptionProperty; } }
    public string LocationCaption
    {
        get
        {
            return LocationCaptionProperty.GetValue();
        }
        set
        {
            LocationCaptionProperty.SetValue(value);
        }
    }

    public Property<string> NameProperty { get { return this._privateNameProperty; } }
    public string Name
    {
        get
        {
            return NameProperty.GetValue();
        }
        set
        {
            NameProperty.SetValue(value);
        }
    }

    public Property<string> AllianceProperty { get { return this._privateAllianceProperty; } }
    public string Alliance
    {
        get
        {
            return AllianceProperty.GetValue();
        }
        set
        {
            AllianceProperty.SetValue(value);
        }
    }

    public Property<string> PositionProperty { get { return this._privatePositionProperty; } }
    /// <summary>
    /// Setting this updates three bound properties at once: the text from Helper.CoordToUIString
    /// and the raw X and Y.
    /// </summary>
    public Point Position
    {
        set
        {
            PositionProperty.SetValue(Helper.CoordToUIString(value, true));
            PositionX = value.X;
            PositionY = value.Y;
        }
    }

    public Property<int> PositionXProperty { get { return this._privatePositionXProperty; } }
    /// <summary>
    /// Write-only; the value is filled only through the Position setter.
    /// </summary>
    public int PositionX
    {
        set
        {
            PositionXProperty.SetValue(value);
        }
    }

    public Property<int> PositionYProperty { get { return this._privatePositionYProperty; } }
    public int PositionY
    {
        set
        {
            PositionYProperty.SetValue(value);
        }
    }

    public Property<Texture2D> AvatarProperty { get { return this._privateAvatarProperty; } }
    public Texture2D Avatar
    {
        get
        {
            return AvatarProperty.GetValue();
        }
        set
        {
            AvatarProperty.SetValue(value);
        }
    }

    public void Clicked()
    {
        var userData = this.Data.Get<Data.UserData>("user");
        // Navigates to the same point that Position displays; the last argument is
        // default(Vector2), which is (0, 0).
        CoreBase.Game.KingdomManager.NavigateToLocation(userData.Location.Point, true, default(Vector2));
    }


    protected override void UpdateControls()
    {
        base.UpdateControls();

        var userData = this.Data.Get<Data.UserData>("user");
        this.AllianceCaption = Language.Information_AboutOtherPlayers_Dialog.Alliance;
        this.LocationCaption = Language.Information_AboutOtherPlayers_Dialog.City;

        Name = DataHelper.GetUserName(userData);
        // Goes through the Position setter, so PositionX and PositionY are filled as well.
        this.Position = userData.Location.Point;

        // An empty tag counts as no alliance. Tag "ABC" with name "Wolves" shows "[ABC]Wolves",
        // while an empty tag shows the localized there-is-not text.
        if (userData.Alliance.Tag.Length > 0)
        {
            Alliance = "[" + userData.Alliance.Tag + "]" + userData.Alliance.Name;
        }
        else
        {
            Alliance = Language.Bookmarks_Dialog.ThereIsNot;
        }

        // The bindable property itself, not a texture, is handed to the avatar loader.
        Helper.LoadUserAvatar(userData, AvatarProperty);
    }
}
