/*
 * Shows who holds a place-of-power location, or only an info message when nobody holds it. When
 * the location is held, CreateControls copies the holder's name, alliance, kingdom, coordinates,
 * avatar and alliance crest into bindable properties. The click handlers open the holder's
 * statistics, move the map to the holder's city, or open the holder's alliance panel. The
 * statistics and alliance requests each subscribe a handler that removes itself when the reply
 * arrives, and Clean removes the statistics handler. The press handlers swap the crest shaders, so
 * they rely on the textures and shaders that CreateControls stores for a held location.
 */
using System;
using UnityEngine;
using Data;

public class WonderCaptureStatusControl : DynamicControl
{
  #region Fields

  /// <summary>
  /// Crest layers looked up in CreateControls, and only when the location is held; the clan press
  /// handlers change their shaders.
  /// </summary>
  private UITexture _iconTexture;
  private UITexture _formTexture;
  /// <summary>
  /// _lightShader comes from Shader.Find, while _normalShader is whatever shader the icon texture
  /// had at creation, so ClanPressEnd restores that original look.
  /// </summary>
  private Shader _lightShader;
  private Shader _normalShader;

  #endregion

  #region Data

  /// <summary>
  /// Each private EZData property holds the value the UI binds to; the public wrapper reads and
  /// writes it through GetValue and SetValue.
  /// </summary>
  private readonly EZData.Property<string> _privateInfoProperty = new EZData.Property<string>();
  public EZData.Property<string> InfoProperty
  {
    get { return this._privateInfoProperty; }
  }

  public string Info
  {
    get { return this.InfoProperty.GetValue(); }
    set { this.InfoProperty.SetValue(value); }
  }

  /// <summary>
  /// Set in CreateControls to the opposite of IsCaptured, so the info message shows only while the
  /// location is free.
  /// </summary>
  private readonly EZData.Property<bool> _privateInfoVisibleProperty = new EZData.Property<bool>();
  public EZData.Property<bool> InfoVisibleProperty
  {
    get { return this._privateInfoVisibleProperty; }
  }

  public bool InfoVisible
  {
    get { return this.InfoVisibleProperty.GetValue(); }
    set { this.InfoVisibleProperty.SetValue(value); }
  }


  private readonly EZData.Property<string> _privateKingNameProperty = new EZData.Property<string>();
  public EZData.Property<string> KingNameProperty
  {
    get { return this._privateKingNameProperty; }
  }

  public string KingName
  {
    get { return this.KingNameProperty.GetValue(); }
    set { this.KingNameProperty.SetValue(value); }
  }

  private readonly EZData.Property<string> _privateAllianceProperty = new EZData.Property<string>();
  public EZData.Property<string> AllianceProperty
  {
    get { return this._privateAllianceProperty; }
  }

  public string Alliance
  {
    get { return this.AllianceProperty.GetValue(); }
    set { this.AllianceProperty.SetValue(value); }
  }

  private readonly EZData.Property<string> _privateKingdomProperty = new EZData.Property<string>();
  public EZData.Property<string> KingdomProperty
  {
    get { return this._privateKingdomProperty; }
  }

  public string Kingdom
  {
    get { return this.KingdomProperty.GetValue(); }
    set { this.KingdomProperty.SetValue(value); }
  }

  /// <summary>
  /// Filled from the X and Y of the holder's location point; Z picks the kingdom instead.
  /// </summary>
  private readonly EZData.Property<int> _privatePositionXProperty = new EZData.Property<int>();
  public EZData.Property<int> PositionXProperty
  {
    get { return this._privatePositionXProperty; }
  }

  public int PositionX
  {
    get { return this.PositionXProperty.GetValue(); }
    set { this.PositionXProperty.SetValue(value); }
  }

  private readonly EZData.Property<int> _privatePositionYProperty = new EZData.Property<int>();
  public EZData.Property<int> PositionYProperty
  {
    get { return this._privatePositionYProperty; }
  }

  public int PositionY
  {
    get { return this.PositionYProperty.GetValue(); }
    set { this.PositionYProperty.SetValue(value); }
  }

  private readonly EZData.Property<Texture2D> _privateIconTextureProperty = new EZData.Property<Texture2D>();
  public EZData.Property<Texture2D> IconTextureProperty
  {
    get { return this._privateIconTextureProperty; }
  }

  public Texture2D IconTexture
  {
    get { return this.IconTextureProperty.GetValue(); }
    set { this.IconTextureProperty.SetValue(value); }
  }

  private readonly EZData.Property<Texture2D> _privateFormTextureProperty = new EZData.Property<Texture2D>();
  public EZData.Property<Texture2D> FormTextureProperty
  {
    get { return this._privateFormTextureProperty; }
  }

  public Texture2D FormTexture
  {
    get { return this.FormTextureProperty.GetValue(); }
    set { this.FormTextureProperty.SetValue(value); }
  }

  /// <summary>
  /// Looked up again on every access by a fixed child path under ContentTransform; virtual so a
  /// subclass can point at another hierarchy.
  /// </summary>
  protected virtual UITexture IconTexturePath
  {
    get { return ContentTransform.Find("KingLayer/Container/AllianceIcon/IconTexture").GetComponent<UITexture>(); }
  }

  protected virtual UITexture FormTexturePath
  {
    get { return ContentTransform.Find("KingLayer/Container/AllianceIcon/FormTexture").GetComponent<UITexture>(); }
  }

  /// <summary>
  /// True when the viewer has no alliance or belongs to a different one than the holder.
  /// </summary>
  private readonly EZData.Property<bool> _privateAvatarBgEnemyProperty = new EZData.Property<bool>();
  public EZData.Property<bool> AvatarBgEnemyProperty
  {
    get { return this._privateAvatarBgEnemyProperty; }
  }

  public bool AvatarBgEnemy
  {
    get { return this.AvatarBgEnemyProperty.GetValue(); }
    set { this.AvatarBgEnemyProperty.SetValue(value); }
  }

  private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
  public EZData.Property<Texture2D> ImageProperty
  {
    get { return this._privateImageProperty; }
  }

  public Texture2D Image
  {
    get { return this.ImageProperty.GetValue(); }
    set { this.ImageProperty.SetValue(value); }
  }

  /// <summary>
  /// Raised by AvatarPressStart and cleared by AvatarPressEnd.
  /// </summary>
  private readonly EZData.Property<bool> _privateAvatarEffectEnableProperty = new EZData.Property<bool>();
  public EZData.Property<bool> AvatarEffectEnableProperty
  {
    get { return this._privateAvatarEffectEnableProperty; }
  }

  public bool AvatarEffectEnable
  {
    get { return this.AvatarEffectEnableProperty.GetValue(); }
    set { this.AvatarEffectEnableProperty.SetValue(value); }
  }

  #endregion

  #region Properties

  /// <summary>
  /// A location counts as held only when a user is attached and that user's Id is above zero; Id 0
  /// is treated as free.
  /// </summary>
  protected bool IsCaptured
  {
    get { return this.UserInLocation != null && this.UserInLocation.Id > 0; }
  }

  #endregion

  #region Constructors

  public WonderCaptureStatusControl()
    : base("World/Wonder/WonderCaptureStatusBlock")
  {
  }

  #endregion

  #region Methods

  public void InfoBtnClick()
  {
    // Removing before adding keeps exactly one subscription even after repeated clicks;
    // StatisticReceived then detaches itself after the first reply.
    CoreBase.Game.EnemyManager.StatisticReceived -= this.StatisticReceived;
    CoreBase.Game.EnemyManager.StatisticReceived += this.StatisticReceived;
    CoreBase.Game.EnemyManager.RequestStatistic(this.UserInLocation.Id);
  }

  public void CityClick()
  {
    CoreBase.Game.KingdomManager.NavigateToLocation(this.UserInLocation.Location.Point, true);
  }

  public void AllianceClick()
  {
    // Ignored while a server command is pending or a panel is opening, so a second request cannot
    // stack up.
    if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening)
    {
      return;
    }

    // Detached again inside EnemyAllianceInfoHandler once the alliance data arrives.
    CoreBase.Server.Alliance.AllianceInfo += this.EnemyAllianceInfoHandler;
    CoreBase.Game.AllianceManager.GetAllianceInfo(this.UserInLocation.Alliance.Id);
  }

  public void AvatarPressStart()
  {
    AvatarEffectEnable = true;
  }

  public void AvatarPressEnd()
  {
    AvatarEffectEnable = false;
  }

  public void ClanPressStart()
  {
    // Both crest layers switch together so the whole crest lights up while pressed.
    _iconTexture.shader = _lightShader;
    _formTexture.shader = _lightShader;
  }

  public void ClanPressEnd()
  {
    _iconTexture.shader = _normalShader;
    _formTexture.shader = _normalShader;
  }

  protected override void CreateControls()
  {
    base.CreateControls();

    // Always assigned, but InfoVisible hides it whenever the location is held.
    Info = Language.Locations_Dialog.OhJarlGodsFavorYouByRevealingPlaceOfPower;
    InfoVisible = !IsCaptured;

    if (IsCaptured)
    {
      KingName = DataHelper.GetUserName(this.UserInLocation);
      // Tag "ABC" and name "North" give "[ABC] North".
      Alliance = "[" + this.UserInLocation.Alliance.Tag + "]" + " " + this.UserInLocation.Alliance.Name;
      // The kingdom is looked up by the Z coordinate of the holder's point; when no kingdom has
      // that id, the location's own name is shown.
      Kingdom = CoreBase.Game.KingdomManager.KingdomsById.ContainsKey(this.UserInLocation.Location.Point.Z)
        ? CoreBase.Game.KingdomManager.KingdomsById[this.UserInLocation.Location.Point.Z].Name
        : this.UserInLocation.Location.Name;
      PositionX = this.UserInLocation.Location.Point.X;
      PositionY = this.UserInLocation.Location.Point.Y;
      // The null check on the viewer's alliance runs first, so its Id is read only when it exists.
      AvatarBgEnemy = this.Data.User.Alliance == null || this.UserInLocation.Alliance.Id != this.Data.User.Alliance.Id;
      LoadArms();
      LoadAvatar();

      // These assignments must stay here because the clan press handlers read them and they are
      // set only for a held location.
      _iconTexture = IconTexturePath;
      _formTexture = FormTexturePath;
      _normalShader = _iconTexture.shader;
      _lightShader = Shader.Find("Unlit/Transparent Light Colored");
    }
  }

  public override void Clean()
  {
    base.Clean();

    // Detaches the statistics handler in case no reply came, so a cleaned control does not open a
    // panel later.
    CoreBase.Game.EnemyManager.StatisticReceived -= this.StatisticReceived;
  }

  private void LoadAvatar()
  {
    Helper.LoadUserAvatar(this.UserInLocation, ImageProperty);
  }

  private void LoadArms()
  {
    // The crest string is expected to hold four semicolon-separated ids (sign, form, color,
    // damask); any other count leaves the crest images unset.
    var splittedGerb = this.UserInLocation.Alliance.Gerb.Split(';');

    if (splittedGerb.Length != 4)
      return;

    var sicnId = splittedGerb[0];
    var formId = splittedGerb[1];
    var colorId = splittedGerb[2];
    var damaskId = splittedGerb[3];

    // Any empty part skips the crest; only the sign, color and form ids choose images.
    if (sicnId.Length > 0 && formId.Length > 0 && colorId.Length > 0 && damaskId.Length > 0)
    {
      // Ids are shifted by one when indexing the dictionaries: sign id "3" reads icon entry 4.
      string assetId = CoreBase.Game.Dictionary.AllianceCrestsIcons[Convert.ToInt32(sicnId) + 1].AssetId;
      this.SetImage(IconTextureProperty, assetId, false);
      // The form asset is taken from within the chosen color entry, so the color decides which set
      // of forms is used.
      var color = (CrestColor)CoreBase.Game.Dictionary.AllianceCrestsColors[Convert.ToInt32(colorId) + 1];
      string formAssetId = color.Forms[Convert.ToInt32(formId) + 1].AssetId;
      this.SetImage(FormTextureProperty, formAssetId, false);
    }
  }

  private void StatisticReceived(UserStatistic v)
  {
    // Detached first so that later statistic replies meant for other requests do not reopen this
    // panel.
    CoreBase.Game.EnemyManager.StatisticReceived -= this.StatisticReceived;
    PanelManager.ShowEnemyPlayerPanel(v, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
  }

  private void EnemyAllianceInfoHandler(AllianceData aInfo)
  {
    CoreBase.Server.Alliance.AllianceInfo -= this.EnemyAllianceInfoHandler;

    var pData = new PanelData();
    // The enemy alliance panel receives the reply under the key "alliance".
    pData.Set("alliance", aInfo);
    PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), pData, -1f);
    SoundManager.Instance.PlaySoundByName("alliance", string.Empty);
  }

  /// <summary>
  /// Read fresh from Data on every use, so it always reflects the current location data.
  /// </summary>
  private UserData UserInLocation
  {
    get { return this.Data.WorldLocation.Data.User; }
  }

  #endregion
}
