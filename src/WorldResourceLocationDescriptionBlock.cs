/*
 * Description block for resource locations. On creation it picks the description, the level
 * caption and two flags, and its detail button opens one of two info dialogs. The description is
 * overwritten in order, so the last match wins: first the per-type localized text, then the
 * monster location's text for the current language, then the special revenge text.
 */
using System;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;

public class WorldResourceLocationDescriptionBlock : WorldLocationDescriptionBlock
{
    public WorldResourceLocationDescriptionBlock() : base("World/LocationDescriptionBlock")
	{
	}

	#region Data
	
	private readonly Property<bool> _privateInfoBtnVisibleProperty = new Property<bool>();
	public Property<bool> InfoBtnVisibleProperty
	{
		get
		{
			return _privateInfoBtnVisibleProperty;
		}
	}
	public bool InfoBtnVisible
	{
		get
		{
            return InfoBtnVisibleProperty.GetValue();
        }
        set
		{
			InfoBtnVisibleProperty.SetValue(value);
		}
	}

	private readonly Property<bool> _privateIsGoldKbProperty = new Property<bool>();
	public Property<bool> IsGoldKbProperty
	{
		get
		{
			return _privateIsGoldKbProperty;
		}
	}
	public bool IsGoldKb
	{
		get
		{
            return IsGoldKbProperty.GetValue();
        }
        set
		{
			IsGoldKbProperty.SetValue(value);
		}
	}
	
	#endregion

	public void DetailBtnClick()
    {
        // Monster resource locations open the den dialog with the raw location data. Every other
        // location passes its data under the key "location" to the mining info dialog.
        if (DataHelper.IsMonsterResourceLocation(Data.WorldLocation))
        {
            PanelManager.OpenMonsterDenInfoDialog(Data.WorldLocation.Data);
        }
        else
        {
            var dialogData = new PanelData();
            dialogData.Set("location", Data.WorldLocation.Data);
            PanelManager.OpenMiningInfoDialog(dialogData);
        }
    }

    #region Overrides

    protected override void CreateControls()
    {
        base.CreateControls();

        var locationData = Data.WorldLocation;

        Description = Language.Locations.Description[(int)locationData.Data.Type].Value;
        if (DataHelper.IsMonsterResourceLocation(locationData))
        {
            string locationDescription;
            // If there is no entry for the current language, TryGetValue leaves
            // locationDescription null, and that null becomes the description.
            locationData.Data.MonsterLocationDescription.TryGetValue(LanguageInitializer.currentLang, out locationDescription);
            Description = locationDescription;
        }
        if (DataHelper.IsSpecialRevengeLocation(locationData.Data))
        {
            Description = Language.KingdomsWar.LocationDescription[(int)locationData.Data.Type].Value;
        }

        Level = string.Format(Language.Locations_Dialog.Level, locationData.Data.Level);
        // The info button appears for any gold location or special revenge location. IsGoldKb is
        // narrower on the gold side, because only the FortGold type counts for it.
        InfoBtnVisible = DataHelper.IsGoldLocation(locationData.Data.Type) || DataHelper.IsSpecialRevengeLocation(locationData.Data);
        IsGoldKb = locationData.Data.Type == LocationType.FortGold || DataHelper.IsSpecialRevengeLocation(locationData.Data);
    }

    #endregion
}
