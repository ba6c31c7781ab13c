/// <summary>
/// Header row: the fixed index 0 gives it the even-row background, and it has no detail text.
/// </summary>
public class DetailTownStatisticHead : DetailTownStatisticValue {
	public DetailTownStatisticHead(string caption, string value = null, string prefabName = "DetailTownStatisticHead")
		: base(0, caption, value, null, prefabName) {
	}
}
