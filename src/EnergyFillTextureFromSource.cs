/*
 * Each frame, sets the Target texture's width to Progress.value times BaseWidth and shrinks its UV
 * width by the same ratio, so the image is cropped rather than stretched.
 */
using UnityEngine;
[ExecuteInEditMode]
public class EnergyFillTextureFromSource : MonoBehaviour
{
	public UITexture Target;
	public AnimatedProgressBar Progress;
	public int BaseWidth;
	public float BaseU;
	private float _lastValue = -1;
    
    private void Update()
    {
        if (this.Target == null || this.Progress == null)
        {
            return;
        }

        // Outside the editor, the work is skipped while the value matches the last one; _lastValue
        // starts at -1 so the first frame always runs.
        if (!Application.isEditor && Mathf.Approximately(this._lastValue, this.Progress.value))
        {
            return;
        }

        this._lastValue = this.Progress.value;

        this.Target.width = Mathf.RoundToInt(this._lastValue * this.BaseWidth);
        
        Rect uvRect = this.Target.uvRect;

        // E.g. value 0.5, BaseWidth 200, BaseU 1: width 100, UV width 100*1/200 = 0.5.
        uvRect.width = this.Target.width * this.BaseU / this.BaseWidth;
        this.Target.uvRect = uvRect;
    }
}
