/*
 * A header row that also shows a resource icon; the constructor looks up the icon for the given
 * resource type and stores it in the bindable Image property, using its own prefab.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class DetailTownStatisticHeadResource : DetailTownStatisticHead {
	private readonly Property<string> _privateImageProperty = new Property<string>();
	public Property<string> ImageProperty
	{
		get { return this._privateImageProperty; }
	}

	public string Image
	{
		get { return this.ImageProperty.GetValue(); }
		set { this.ImageProperty.SetValue(value); }
	}

	public DetailTownStatisticHeadResource(ResourceType resourceType, string caption, string value = null)
		: base(caption, value, "Economy/DetailTownStatisticHeadResource") {
		this.Image = ResourcesHelper.GetIcon(resourceType);
	}
}
