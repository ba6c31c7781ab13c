/*
 * Each frame, sizes this UITexture to the value of the AnimatedProgressBar in its parents. The
 * width becomes value times BaseWidth, and the UV width is scaled by the same amount.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NguiFillTextureFromSource : MonoBehaviour
{
    private UITexture _target;
    private AnimatedProgressBar _progress;
    public int BaseWidth;
    public float BaseU;

    private float _lastValue = -1f;

    private void Start()
    {
        _progress = GetComponentInParent<AnimatedProgressBar>();
        _target = GetComponent<UITexture>();
    }
	
    private void Update()
    {
        if ((_target == null) || (_progress == null))
        {
            return;
        }

        // Outside the editor, work is done only when the value changes. For example, value 0.5
        // with BaseWidth 200 and BaseU 1 gives width 100 and UV width 0.5.
        if (!Application.isEditor && Mathf.Approximately(_lastValue, _progress.value))
        {
            return;
        }

        _lastValue = _progress.value;

        _target.width = Mathf.RoundToInt(_lastValue*BaseWidth);
        Rect newUv = _target.uvRect;
        newUv.width = _target.width*BaseU/BaseWidth;
        _target.uvRect = newUv;
    }
}
