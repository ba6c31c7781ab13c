/// <summary>
/// Countdown label showing GoldMineKbLeftTime through Helper.SecondsToString. The text is rebuilt
/// every frame, and the background is resized to label width plus 60 only when that value changes.
/// </summary>
public class LocationUITimer : LocationUINameBase
{
	public override void Init(Data.LocationData data)
	{
		if(data == null)
		{
			Label.text = string.Empty;
			return;
		}
		_data = data;

		RefreshLabelText();
	}

	private void Update()
	{
		RefreshLabelText();

		var offsetX = 60;
		var width = Label.width;
		width += offsetX;
		
		if(Background.width != width)
		{
			Background.width = width;
		}
	}

	private void RefreshLabelText()
	{
		if(_data == null)
		{
			return;
		}

		Label.text = "[FCE49D]" + Helper.SecondsToString(_data.GoldMineKbLeftTime, " ") + "[-]";
	}
}
