/*
 * Shows or hides its GameObject to match a bound boolean, optionally moving it to the local origin
 * before the base Start runs.
 */
using UnityEngine;

public class NguiEnabledBinding : NguiBooleanBinding
{
    public bool repositionOnStart;

    public override void Start()
    {
        if (repositionOnStart)
        {
            gameObject.transform.localPosition = Vector3.zero;
        }

        base.Start();
    }

    protected override void ApplyNewValue(bool newValue)
    {
        if (gameObject.activeSelf != newValue)
        {
            gameObject.SetActive(newValue);
        }
    }
}
