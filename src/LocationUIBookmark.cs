/*
 * Positions a bookmark sprite over a map point, with the sprite chosen by bookmark number.
 */
using UnityEngine;

public class LocationUIBookmark : MonoBehaviour
{
	public UISprite Sprite;
	private Transform _transform;
	private static Camera _camera = null;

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

	public virtual void SetBookmark(int bookmarkType = 1)
	{
		// The sprite name is the number's text, e.g. type 1 selects sprite "1".
		Sprite.spriteName = bookmarkType.ToString();
	}

	public void UpdatePosition(Vector3 screenPosition)
	{
		// The camera is shared by all instances and fetched from the first UI camera on first use.
		if(!_camera) _camera = UICamera.list[0].GetComponent<Camera>();

		var position = LocationUIController.Panel.worldToLocal.MultiplyPoint3x4(_camera.ScreenToWorldPoint(screenPosition));
		cachedTransform.localPosition = position;
	}
}
