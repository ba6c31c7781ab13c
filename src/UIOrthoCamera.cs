/*
 * Forces the attached camera to orthographic and, each frame, matches its orthographic size to the
 * pixel height of its viewport.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Orthographic Camera")]
[ExecuteInEditMode]
public class UIOrthoCamera : MonoBehaviour
{
	private Camera mCam;
	private Transform mTrans;

	private void Start ()
	{
		mCam = GetComponent<Camera>();
		mTrans = transform;
		mCam.orthographic = true;
	}

	private void Update()
	{
		var ymin = mCam.rect.yMin * Screen.height;
		var ymax = mCam.rect.yMax * Screen.height;
		// Example: a full-height viewport on a 1080-pixel screen with unit y scale gives (1080 -
		// 0) * 0.5 * 1 = 540, so one world unit covers one pixel.
		var num = (ymax - ymin) * 0.5f * mTrans.lossyScale.y;
		if (!Mathf.Approximately(mCam.orthographicSize, num))
		{
			mCam.orthographicSize = num;
		}
	}
}
