/*
 * Scales a label to follow the city camera zoom, and recomputes only when the zoom value has
 * changed since the last frame.
 */
using UnityEngine;

public class BuildingProgressLabel : MonoBehaviour
{
    private const float scaleCoef = 0.001f;
    private float _lastZoom;

    void Update()
    {
        if (_lastZoom == CityView_v2.Instance.currentCameraZoom)
        {
            return;
        }

        _lastZoom = CityView_v2.Instance.currentCameraZoom;
        // A zoom of 500 gives an x and y scale of 0.5, while z stays 1.
        Vector3 scaler = new Vector3(_lastZoom * scaleCoef, _lastZoom * scaleCoef, 1f);
        
        transform.localScale = Vector3.Scale(scaler, Vector3.one);
    }
}
