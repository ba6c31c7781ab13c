/*
 * Status block for a place of power. CreateControls shows a gold "Status" label and the kingdom's
 * wonder icon once. After that, FrameUpdate rewrites the status text from the current wonder state
 * on every frame and shows a countdown during siege or capture.
 */
using UnityEngine;
using Data;
using Api = Braredex.Vikings.Server.API;

public class WonderStatusControl : DynamicControl
{
  #region Data
  
  private readonly EZData.Property<string> _privateStatusProperty = new EZData.Property<string>();
  public EZData.Property<string> StatusProperty
  {
    get { return this._privateStatusProperty; }
  }

  public string Status
  {
    get { return this.StatusProperty.GetValue(); }
    set { this.StatusProperty.SetValue(value); }
  }

  private readonly EZData.Property<string> _privateTimeTextProperty = new EZData.Property<string>();
  public EZData.Property<string> TimeTextProperty
  {
    get { return this._privateTimeTextProperty; }
  }

  public string TimeText
  {
    get { return this.TimeTextProperty.GetValue(); }
    set { this.TimeTextProperty.SetValue(value); }
  }

  private readonly EZData.Property<bool> _privateTimerVisibleProperty = new EZData.Property<bool>();
  public EZData.Property<bool> TimerVisibleProperty
  {
    get { return this._privateTimerVisibleProperty; }
  }

  public bool TimerVisible
  {
    get { return this.TimerVisibleProperty.GetValue(); }
    set { this.TimerVisibleProperty.SetValue(value); }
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
  /// Only siege and captured states carry a timer.
  /// </summary>
  private bool HasProgress
  {
    get
    {
      return this.Data.WorldLocation.Data.WonderState == Api.Dictionary.WonderLocationState.Siege
        || this.Data.WorldLocation.Data.WonderState == Api.Dictionary.WonderLocationState.Captured;
    }
  }
 
  #endregion

  #region Constructors

  public WonderStatusControl()
    : base("World/Wonder/WonderSatusBlock")
  {
  }

  #endregion

  #region Methods

  public void EnterClick()
  {
    PanelManager.ShowWorldWonderPanel(this.Data.WorldLocation, -1);
  }

  #endregion

  #region Custom methods

  protected virtual void SetStatusBaseText()
  {
    // Shown until the first FrameUpdate, when SetStatus replaces it with the state text.
    Status = "[DCA563]" + Language.Locations_Dialog.Status + "[-]";
  }



  protected virtual void SetStatus()
  {
    // Created and Founded both read "Open"; an unlisted state keeps the previous text.
    switch (this.Data.WorldLocation.Data.WonderState)
    {
      case Api.Dictionary.WonderLocationState.Created:
        Status = "[24160b]" + Language.Locations_Dialog.Open + "[-]";
        break;
      case Api.Dictionary.WonderLocationState.Siege:
        Status = "[8D0802]" + Language.Locations_Dialog.Siege + "[-]";
        break;
      case Api.Dictionary.WonderLocationState.Founded:
        Status = "[24160b]" + Language.Locations_Dialog.Open + "[-]";
        break;
      case Api.Dictionary.WonderLocationState.Captured:
        Status = "[4d730f]" + Language.Locations_Dialog.UnderProtection + "[-]";
        break;
      default:
        break;
    }
  }

  protected override void CreateControls()
  {
    base.CreateControls();

    SetStatusBaseText();
    // The wonder is found from the kingdom id in the point's Z coordinate, and its small icon
    // fills the image.
    var wonderFromKingdom = DataHelper.GetWonderByKingdom(this.Data.WorldLocation.Point.Z);
    SetImage(ImageProperty, wonderFromKingdom.EmailIconSmall, false);
  }

  protected override void FrameUpdate()
  {
    base.FrameUpdate();

    SetStatus();

    var time = this.Data.WorldLocation.Data.StateTimeSeconds;
    // Needs both a timed state and remaining seconds above zero; while hidden, TimeText keeps its
    // last value.
    TimerVisible = HasProgress && time > 0;
    if (TimerVisible)
    {
      // Helper formats the seconds with a space between units.
      TimeText = Helper.SecondsToString(time, " ");
    }
  }

  #endregion
}
