/*
 * Displays a competition monster's level and remaining health as percent text and a progress bar.
 * Max health comes from the competitions manager.
 */
using System;
using UnityEngine;

public class LocationUIMonsterLevel : MonoBehaviour
{
	public UILabel LevelLabel;
	public UILabel PowerLabel;
	public AnimatedProgressBar ProgressBar;

	private Data.LocationData _data;
	private Transform _transform;

	private Transform cachedTransform
	{
		get
		{
			if(_transform == null)
			{
				_transform = transform;
			}
			
			return _transform;
		}
	}

	private static Camera _camera = null;


	public void Init(int level, Data.LocationData data)
	{
		// Null data or unknown monster info leaves the labels with their previous values.
		if(data == null)
		{
			return;
		}
		_data = data;

		var competitionMonster = CoreBase.Game.CompetitionsManager.GetMonsterInformation(_data.MonsterId, _data.MonsterTimeId);
		if(competitionMonster == null) return;

		LevelLabel.text = level.ToString();
		// Health over max health scaled by 100 and rounded to two decimals. For example, ratio 0.5
		// shows 50 as percent text, and the bar below gets the unscaled 0.5.
		PowerLabel.text = Helper.FormatPercent(Math.Round(data.MonsterHealth / competitionMonster.MaxHealth * 100, 2).ToString());
		ProgressBar.value = (float)(data.MonsterHealth / competitionMonster.MaxHealth);
	}

	public void UpdatePosition(Vector3 screenPosition)
	{
		// The camera is fetched once and shared by all instances.
		if(!_camera) _camera = UICamera.list[0].GetComponent<Camera>();

		var position = LocationUIController.Panel.worldToLocal.MultiplyPoint3x4(_camera.ScreenToWorldPoint(screenPosition));
		cachedTransform.localPosition = position;
	}
}
