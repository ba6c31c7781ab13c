/// <summary>
/// Fills the inherited user-info fields for the owner of the current world location: avatar, name,
/// power, alliance and an optional title. The block hides itself when the location has no owner.
/// When HasDignity is false it clears the title caption, name and image, so an earlier title does
/// not stay on screen. The location's DignityId indexes both the localized title names and the
/// dignity dictionary that supplies the image.
/// </summary>
public class WorldMyInfoBlock : WorldUserInfoBlock
{
    public WorldMyInfoBlock()
	{
		
	}

    #region Overrides

    protected override void UpdateControls()
    {
        base.UpdateControls();

        var locationData = Data.WorldLocation;
        if (locationData == null)
        {
            return;
        }

        Visible = locationData.Data.User != null;
        if (!Visible)
        {
            return;
        }

        Helper.LoadUserAvatar(locationData.Data.User, ImageProperty);

        Name = DataHelper.GetUserName(locationData.Data.User);
        Power = string.Format("[dca563]" + Language.Locations_Dialog.Power + "[-] [FFe49c]{0}[-]", Helper.FormatNumberWithSeparator(locationData.Data.User.PowerTotal, ",", false));
        // No alliance or an empty alliance name falls back to the "missing" label.
        Alliance = SetAllianceName();

        DignityIconVisible = HasDignity;
        if (HasDignity)
        {
            DignityCaption = Language.Locations_Dialog.Title;
            DignityName = string.Format("[u]{0}[-]", Language.PlaceOfPower_Title_Dialog.Titles_Name[(int)Data.WorldLocation.Data.DignityId].Value);

            SetImage(DignityImageProperty, CoreBase.Game.Dictionary.Dignities[Data.WorldLocation.Data.DignityId].Image);
        }
        else
        {
            DignityCaption = string.Empty;
            DignityName = string.Empty;
            DignityImage = null;
        }

        GetLocationAlliance();
    }

    #endregion
}
