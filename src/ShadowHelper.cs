/*
 * Keeps this object, a child of some parent, placed at the center of a target
 * SkinnedMeshRenderer's bounds by converting that world point into the parent's space. Updates are
 * throttled and skipped while the target is not visible; scale is taken from the bounds only after
 * Init or after the object was disabled.
 */
using UnityEngine;

public class ShadowHelper : MonoBehaviour
{
    public SkinnedMeshRenderer _targetRenderer;

    private Matrix4x4 _transformMatrix = Matrix4x4.identity;
    private float _updateTime = 0;
    private bool _updateScale = false;

    public void Init(SkinnedMeshRenderer target)
    {
        _targetRenderer = target;
        // The matrix is captured once, so later moves of the parent do not change the projection.
        _transformMatrix = this.transform.parent.worldToLocalMatrix;
        _updateScale = true;
    }

    void OnDisable()
    {
        _updateScale = true;
    }

    void Update()
    {
        if (_targetRenderer == null || _updateTime > Time.time || _targetRenderer.isVisible == false)
            return;

        var bounds = _targetRenderer.bounds;
        var localPosition = _transformMatrix.MultiplyPoint3x4(bounds.center);
        localPosition.z = 0; // Hack, because of using transform.parent don't need in z shift (in others case dont work)
        this.transform.localPosition = localPosition;
        if (_updateScale == true)
        {
            this.transform.localScale = bounds.extents * 3f;
            _updateScale = false;
        }
        // The next update comes 0.035 to 0.055 seconds ahead, randomized so that many shadows
        // don't refresh on the same frame.
        _updateTime = Time.time + 0.035f + UnityEngine.Random.value * 0.02f;
    }
}
