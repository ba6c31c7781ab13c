/*
 * Sways the camera roll on a sine wave while the component is enabled, reaching plus and minus
 * Angle degrees once per Period seconds, and resets the roll to zero on enable and disable.
 */
using UnityEngine;

public class CameraFloatEffect : MonoBehaviour
{
    public float Angle = 2f;
    public float Period = 2f; // in sec
    float currentTime;

    void OnEnable()
    {
        currentTime = 0f;
        CameraHelper.Instance.SetRotation(0f);
    }

    void OnDisable()
    {
        if (CameraHelper.Instance != null)
        {
            CameraHelper.Instance.SetRotation(0.0f);
        }
    }

    void Update ()
    {
        currentTime += Time.deltaTime;
        // Wrapping keeps the phase within one period; with Period 2, a time of 2.1 becomes 0.1.
        if (currentTime > Period)
            currentTime -= Period;
        CameraHelper.Instance.SetRotation(Angle * Mathf.Sin(2 * Mathf.PI * currentTime / Period));
    }
}
