/*
 * Base for single-label location widgets: subclasses set Label text in Init, then size the
 * background. UpdatePosition tracks a screen point, raised by the camera distance.
 */
using UnityEngine;

public class LocationUINameBase : MonoBehaviour
{
	public UILabel Label;
	public UISprite Background;

	public string NameColor = "FCE49D";

	protected Data.LocationData _data;
	
	private Transform _transform;

	protected static Camera _camera = null;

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

	/// <summary>
	/// Does nothing here; subclasses fill the label.
	/// </summary>
	public virtual void Init(Data.LocationData data)
	{
	}
		
	private void OnDestroy()
	{
		// While the game is closing, widget cleanup is skipped.
		if(Game.ClosingGame)
		{
			return;
		}
		
		Clear();
	}

	protected void Clear()
	{
		if(Background)
		{
			Background.gameObject.SetActive(false);
		}
	}

	protected void InitPositions()
	{
		if(Background)
		{
			var offsetX = 60;
			var width = Label.width;
			// Background is label width plus 60, e.g. a 100-wide label gives 160.
			width += offsetX;
			
			Background.width = width;
		}
	}

	public void UpdatePosition(Vector3 screenPosition)
	{
		if(!_camera)
		{
			_camera = UICamera.list[0].GetComponent<Camera>();
		}
		
		// Lifted along local up by CameraHelper's camera distance, so the label sits higher as the
		// camera moves further away.
		var position = LocationUIController.Panel.worldToLocal.MultiplyPoint3x4(_camera.ScreenToWorldPoint(screenPosition)) + Vector3.up * CameraHelper.Instance.CameraDistance;
		cachedTransform.localPosition = position;
	}
}
