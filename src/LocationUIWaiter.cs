/*
 * Keeps a waiting widget positioned over a map point in the shared location panel.
 */
using UnityEngine;

public class LocationUIWaiter : MonoBehaviour
{
	public UIWidget Widget;
	
	private Transform _transform;
	private static Camera _camera = null;
	
	private Transform CachedTransform 
	{
		get
		{
			return _transform ?? (_transform = transform);
		}
	}
		
	public void UpdatePosition(Vector3 screenPosition)
	{
		if(!_camera)
		{
			_camera = UICamera.list[0].GetComponent<Camera>();
		}
		
		// Converts screen to world through the shared UI camera, then into panel-local space, with
		// no vertical offset.
		var position = LocationUIController.Panel.worldToLocal.MultiplyPoint3x4(_camera.ScreenToWorldPoint(screenPosition));
		CachedTransform.localPosition = position;
	}
}
