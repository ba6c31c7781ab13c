/*
 * Each frame, copies the shadow renderer's world-to-local matrix into this object's shared
 * material, and does nothing until Init supplies a renderer.
 */
using UnityEngine;

public class IntroShadowAttacher : MonoBehaviour
{
    private Renderer _shadow;

    public void Init(Renderer shadow)
    {
        _shadow = shadow;
    }
    // Update is called once per frame
    private void Update()
    {
        if (_shadow == null)
        {
            return;
        }
        GetComponent<Renderer>().sharedMaterial.SetMatrix("_World2Receiver", _shadow.worldToLocalMatrix);
    }
}
