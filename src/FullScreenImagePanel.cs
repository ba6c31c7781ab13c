/*
 * Caption panel for one unit: reads "unitId" and "fraction" from the panel data, captions with the
 * unit's name when the dictionary has it, and adds full-screen content for the unit's skin at
 * index 0.
 */
using UnityEngine;

using Braredex.Vikings.Server.API.Dictionary;

public class FullScreenImagePanel : CaptionPanel
{
    public FullScreenImagePanel()
	{
	}

    protected override void CreateControls()
    {
		base.CreateControls();
        var unitId = this.Data.Get<UnitId>("unitId");
        DictionaryInfo.Unit unit = CoreBase.Game.Dictionary.Units[unitId];
        if (unit != null)
        {
            var fraction = this.Data.Get<int>("fraction");
            Caption = DataHelper.GetUnitName(unitId, fraction);
		}
        string unitSkin = DataHelper.GetUnitSkin(unit, 0);
        this.AddChild<UnitFullscreenContent>(new UnitFullscreenContent(unitSkin), -1);
	}
}
