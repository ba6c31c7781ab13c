/*
 * A group box for statistic rows whose ContentTransform points to the prefab's child named
 * content, so that added rows are placed there rather than at the group's root.
 */
using UnityEngine;

public class DetailTownStatisticsGroup : DynamicControl {
	private Transform _contentTransform;

	public int ColorCounter { get; set; }

	public int Counter { get; set; }

	public DetailTownStatisticsGroup(string prfabName = "DetailTownStatisticsGroup")
		: base(string.Format("BuildingsPanel/Castle/StatisticItems/{0}", prfabName)) {
	}

	public override Transform ContentTransform
	{
		get { return this._contentTransform; }
	}

	protected override void CreateControls() {
		base.CreateControls();

		// The lookup needs the prefab instance, so ContentTransform is null before CreateControls
		// and after Clean.
		this._contentTransform = this.Instance.transform.Find("content");
	}

	public override void Clean() {
		base.Clean();
		this._contentTransform = null;
	}
}
