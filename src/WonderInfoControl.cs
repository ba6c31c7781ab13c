/*
 * Describes a place of power and offers a reinforcement button to members of the holding alliance.
 * CreateControls picks a coloured message from the wonder state and whether the viewer is an
 * alliance member, then sets the button's visibility and state and moves the text. ReinforceClick
 * runs a series of guards before it opens the send-units panel with the Reinforce march type.
 */
using UnityEngine;
using Data;
using Api = Braredex.Vikings.Server.API;

public class WonderInfoControl : DynamicControl
{
  #region Data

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

  private readonly EZData.Property<bool> _privateReinforceVisibleProperty = new EZData.Property<bool>();
  public EZData.Property<bool> ReinforceVisibleProperty
  {
    get { return this._privateReinforceVisibleProperty; }
  }

  public bool ReinforceVisible
  {
    get { return this.ReinforceVisibleProperty.GetValue(); }
    set { this.ReinforceVisibleProperty.SetValue(value); }
  }

  private readonly EZData.Property<Vector3> _privateInfoPositionProperty = new EZData.Property<Vector3>();
  public EZData.Property<Vector3> InfoPositionProperty
  {
    get { return this._privateInfoPositionProperty; }
  }

  public Vector3 InfoPosition
  {
    get { return this.InfoPositionProperty.GetValue(); }
    set { this.InfoPositionProperty.SetValue(value); }
  }

  private readonly EZData.Property<string> _privateButtonTextProperty = new EZData.Property<string>();
  public EZData.Property<string> ButtonTextProperty
  {
    get { return this._privateButtonTextProperty; }
  }

  public string ButtonText
  {
    get { return this.ButtonTextProperty.GetValue(); }
    set { this.ButtonTextProperty.SetValue(value); }
  }

  private readonly EZData.Property<bool> _privateReinforceIsNotActiveProperty = new EZData.Property<bool>();
  public EZData.Property<bool> ReinforceIsNotActiveProperty
  {
    get { return this._privateReinforceIsNotActiveProperty; }
  }

  public bool ReinforceIsNotActive
  {
    get { return this.ReinforceIsNotActiveProperty.GetValue(); }
    set { this.ReinforceIsNotActiveProperty.SetValue(value); }
  }

  /// <summary>
  /// Whether the viewer belongs to the alliance at this location; it chooses the message, shows the
  /// button and sets the text offset.
  /// </summary>
  protected bool CanSendReinforce
  {
    get { return DataHelper.IsAllianceMember(this.Data.WorldLocation); }
  }

  /// <summary>
  /// NGUI colour tags; each coloured text is closed with "[-]". Both colours are virtual so a
  /// subclass can restyle them.
  /// </summary>
  protected virtual string NormalColor
  {
    get { return "[dca563]"; }
  }

  protected virtual string UnderProtectionColor
  {
    get { return "[4d730f]"; }
  }

  #endregion

  #region Constructors

  public WonderInfoControl()
    : base("World/Wonder/WonderInfoBlock")
  {
  }

  #endregion

  #region Methods

  public void ReinforceClick()
  {
    // Each guard returns silently: first busy UI or server, then whether the target location can
    // be attacked, then whether this city can send a march.
    if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening)
    {
      return;
    }
    if (!MarchManager.CanAttackCity(this.Data.WorldLocation.Data))
    {
      return;
    }
    if (!MarchManager.CanSendMarch(this.Data.CityId, true))
    {
      return;
    }

    PanelManager.ShowWorldSendUnitsPanel(this.Data.WorldLocation, Api.MarchType.Reinforce);
  }

  protected override void CreateControls()
  {
    base.CreateControls();

    if (this.Data.WorldLocation.Data.WonderState == Api.Dictionary.WonderLocationState.Captured)
    {
      // For a held wonder the localized text is the format string, and its one argument is the
      // green under-protection label; member and non-member viewers get different sentences.
      Info = string.Format(NormalColor + (CanSendReinforce
                                            ? Language.Locations_Dialog.PlacePowerCapturedYourClanAndIsInProtectedYouCanSendItToTheirReinforcement
                                            : Language.Locations_Dialog.PlacePowerCapturedByAStrangerClansAndIsInProtectedAttackLocationIsNotPossible) + "[-]",
                             UnderProtectionColor + Language.Locations_Dialog.UnderProtection + "[-]");
    }
    else if (this.Data.WorldLocation.Data.WonderState == Api.Dictionary.WonderLocationState.Founded
             || this.Data.WorldLocation.Data.WonderState == Api.Dictionary.WonderLocationState.Siege)
    {
      // Founded and Siege share the reinforce-on-march warning; any other state leaves Info
      // unchanged.
      Info = NormalColor + Language.PlaceOfPower_Title_Dialog.IfYourPlaceWasCaptureWhenYourReinforceOnMarch + "[-]";
    }

    ReinforceVisible = CanSendReinforce;
    // True only when the current city has a CityPhantom and the viewer may reinforce.
    ReinforceIsNotActive = CoreBase.Game.User.CurrentCity.CityPhantom != null && CanSendReinforce;
    SetInfoTextPosition();
    ButtonText = Language.Common.Reinforcement;
  }

  #endregion

  #region Custom methods

  protected virtual void SetInfoTextPosition()
  {
    // With the button shown the text sits at y -50; without it, at y -80.
    InfoPosition = new Vector3(0, CanSendReinforce ? -50 : -80);
  }

  #endregion
}
