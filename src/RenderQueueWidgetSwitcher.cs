/*
 * Each late frame, sets this renderer's material copy to the target widget's draw call queue plus
 * Offset, writing only when the sum changes.
 */
using UnityEngine;

public class RenderQueueWidgetSwitcher : MonoBehaviour
{
    public UIWidget Target;
    public int Offset;

    Renderer _renderer;
    Material _material;
    int _prevRenderQ = -1;

    void Start()
    {
        this._renderer = GetComponent<Renderer>();
        if (_renderer == null)
            return;
        _material = _renderer.material;
    }

    void LateUpdate()
    {
        // A widget with no draw call yet leaves the queue untouched until one exists.
        if (_renderer == null || _material == null || Target == null || Target.drawCall == null)
            return;

        int q = Target.drawCall.renderQueue;
        if (q + Offset == _prevRenderQ)
            return;
        _prevRenderQ = q + Offset;
        _material.renderQueue = _prevRenderQ;
        _renderer.material = _material;
    }
}
