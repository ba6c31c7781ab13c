/*
 * Shows a localized location name, indexed by the data's Type.
 */
using UnityEngine;

public class LocationUIWonderTitle : LocationUINameBase
{
	public override void Init(Data.LocationData data)
	{
		base.Init(data);
		if(data != null && Label != null)
		{
			// The enum's integer value indexes the name table; a null value becomes empty text.
			Label.text = Language.Locations.Name[(int)data.Type].Value ?? string.Empty;
		}
	}
}
