/*
 * Shows a location's level number on a coloured badge and keeps the badge over its map point. The
 * badge sprite is picked from flag combinations of ownership and resource.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocationUILevel : MonoBehaviour
{
	public UISprite Background;
	public UILabel LevelLabel;
	
	private Transform _transform;
	private static Camera _camera = null;

	[Flags]
	public enum IconType
	{
		Empty = 0,
		Me = 1,
		Ally = 2,
		Enemy = 4,
		Resource = 16
	}

	/// <summary>
	/// Lookup is by exact flag combination. For example, Ally | Resource (value 18) gives
	/// "green_round". Unlisted combinations, including Empty, fall back to the Resource sprite.
	/// </summary>
	private static readonly Dictionary<IconType, string> _iconNames = new Dictionary<IconType, string>
	                                                                  {
		{IconType.Me, "blue"},
		{IconType.Ally, "green"},
		{IconType.Enemy, "red"},
		{IconType.Resource, "grey_round"},
		{IconType.Me | IconType.Resource, "blue_round"},
		{IconType.Ally | IconType.Resource, "green_round"},
		{IconType.Enemy | IconType.Resource, "red_round"}
	                                                                  };

	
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

	public void Init(int level, IconType type, int y)
	{
		LevelLabel.text = level.ToString();
		string name;
		Background.spriteName = _iconNames.TryGetValue(type, out name) ? name : _iconNames[IconType.Resource];
	}

	public void UpdatePosition(Vector3 screenPosition)
	{
		if(!_camera) _camera = UICamera.list[0].GetComponent<Camera>();
		
		// Converts screen to world through the shared UI camera, then into the panel's local
		// space.
		var position = LocationUIController.Panel.worldToLocal.MultiplyPoint3x4(_camera.ScreenToWorldPoint(screenPosition));
		cachedTransform.localPosition = position;
	}
}
