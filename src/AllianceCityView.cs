/*
 * Map view that holds zoom bounds set in the inspector (0.01 to 1), a click tolerance, a view
 * rectangle and a light.
 */
using UnityEngine;

public class AllianceCityView : MapView
{
	public float currentCameraZoom;


	[Range( 0.01f, 1f )]
	public float MinimumZoom = 0.25f;
	[Range( 0.01f, 1f )]
	public float MaximumZoom = 0.75f;
	public float ClickDelta = 10;
	public float _maximumZoom;
	public float _minimumZoom;
	public float _fakeMaxZoom;
	public float _fakeMinZoom;
	public Rect MapViewRect;

	public Light LightObject;
}
