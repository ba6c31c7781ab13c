/*
 * Spins and pulses an object: each frame adds RotationSpeed to a rotation kept within ±180 degrees
 * per axis and applied on top of DefaultRotation, and sets a uniform scale from a cosine with
 * period ScalePeriod. OnEnable restarts both from zero.
 */
using UnityEngine;

public class RotatorScalerAnimation : MonoBehaviour {

    public Vector3 DefaultRotation = Vector3.zero;
    public Vector3 RotationSpeed = Vector3.zero;
    private Vector3 _currentRotation = Vector3.zero;

    public float ScalePeriod;

    public float MaxScale;
    public float MinScale;

    private float _scaleTime;
    private float _scaleDelta;
    private float _defscale;

	void OnEnable () 
    {
        _scaleDelta = (MaxScale - MinScale);
        _defscale = (MinScale + _scaleDelta);
        _scaleTime = 0;
	    _currentRotation = Vector3.zero;
	    transform.localScale = Vector3.one * MaxScale;
        transform.localRotation = Quaternion.Euler(DefaultRotation);
	}

	void Update () 
    {
		_currentRotation += RotationSpeed * Time.deltaTime;

        // One wrap per frame suffices while a frame turns less than 360 degrees; 179 plus 3
        // becomes -178.
        if (_currentRotation.x > 180)
        {
            _currentRotation.x -= 360;
        }
        else
            if (_currentRotation.x < -180)
            {
                _currentRotation.x += 360;
            }
        //--------------------------------------
        if (_currentRotation.y > 180)
        {
            _currentRotation.y -= 360;
        }
        else
            if (_currentRotation.y < -180)
            {
                _currentRotation.y += 360;
            }
        //--------------------------------------
        if (_currentRotation.z > 180)
        {
            _currentRotation.z -= 360;
        }
        else
            if (_currentRotation.z < -180)
            {
                _currentRotation.z += 360;
            }
        //--------------------------------------

	    _scaleTime += Time.deltaTime;

	    // Time is wrapped into the period so the cosine argument stays small; the cosine is
	    // highest at the start of each period.
	    if (_scaleTime > ScalePeriod)
	    _scaleTime -= ScalePeriod;

		transform.localRotation = Quaternion.Euler(_currentRotation + DefaultRotation);
		transform.localScale = Vector3.one * (_defscale + (Mathf.Cos(2 * Mathf.PI * ( _scaleTime / ScalePeriod))) *_scaleDelta) ;
	}
}
