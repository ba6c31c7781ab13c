/*
 * Wraps a SentinelItem in a 750 by 200 spacing control. Create builds the item from the stored
 * location data, and Remove detaches and cleans it.
 */
using Data;

public class SentinelItemContent : SpacingControl
{
	#region Fields

	private LocationData _data;

	public SentinelItem SentinelItem;

	#endregion

	public SentinelItemContent(LocationData data): base(750, 200)
	{
		_data = data;
	}

	public void Create()
	{
		SentinelItem = IoCSetup.Resolve<SentinelItem>(_data);
		AddChild(SentinelItem);
		Update();
	}

	public void Remove()
	{
		RemoveChild(SentinelItem);
		SentinelItem.Clean();
		SentinelItem = null;
	}

	public void UpdateLocationData(LocationData data)
	{
		_data = data;
	}
}
