/*
 * Alliance-only label: shows the alliance tag and name, with no VIP. It shifts the base layout
 * right and widens the background.
 */
using UnityEngine;

public class LocationUINotUserName : LocationUINameBaseWithAlliance
{
	protected override string GetTextForLabel(Data.UserData user, Data.AllianceData ally)
	{
		// A null alliance gives empty text even though the crest is handled separately.
		return ally != null ? string.Format("[{0}][{1}] {2}[-]", NameColor, ally.Tag, ally.Name) : string.Empty;
	}
	
	protected override void InitVip(Data.UserData user, Data.AllianceData ally)
	{
		VipIcon.gameObject.SetActive(false);
	}

	/// <summary>
	/// After the base layout, the label moves 10 right, the crest 8 right, and the background gains
	/// 35 on top of the base width.
	/// </summary>
	protected override void InitPositions()
	{
		base.InitPositions();
		
		var offsetX = 10f;
		var position = Label.transform.localPosition;
		position.x += offsetX;
		Label.transform.localPosition = position;
		
		position = AllyDecor.transform.localPosition;
		position.x += offsetX - 2;
		
		AllyDecor.transform.localPosition = position;
		AllyBack.transform.localPosition = position;
		
		Background.width += 35;
	}
}
