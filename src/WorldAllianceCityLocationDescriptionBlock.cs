/*
 * Location description for an alliance city that adds a level line to the text that the base
 * description block fills in.
 */
using Data;
using Api = Braredex.Vikings.Server.API;

public class WorldAllianceCityLocationDescriptionBlock : WorldLocationDescriptionBlock
{
  #region Constructors

  public WorldAllianceCityLocationDescriptionBlock()
    : base("World/LocationDescriptionBlock")
  {
  }

  #endregion

  #region Methods

  protected override void CreateControls()
  {
    base.CreateControls();

    SetCityLevelString(this.Data.WorldLocation);
  }

  #endregion

  #region Custom methods

  protected virtual void SetCityLevelString(Data.WorldLocationData location)
  {
    // The location's level is inserted into the localized format string.
    Level = string.Format(Language.Locations_Dialog.Level, location.Data.Level);
  }

  #endregion
}
