/*
 * Tooltip view taken from a static pool. The first Create call builds the pool, then Create pops
 * an instance, parents it to the target and lays it out through UpdateHint. Hide pushes the
 * instance back into the pool. UpdateHint places the hint above the target, resets the arrow, sets
 * the text and shifts the label sideways so it stays inside the panel. It then sets depths above
 * the target, reactivates the object and refreshes anchors last.
 */
using UnityEngine;

using System;

public class HintBehaviour : MonoBehaviour
{
    const int HINT_POOL_SIZE = 2;
    /// <summary>
    /// Guards InitPool so the pool and its "HintPool" parent object are created only once.
    /// </summary>
    protected static bool needInitPool = true;

    public UISprite Back;
    public UISprite Arrow;
    public UILabel Label;
    public UIWidget Target;

    protected static PoolHelper<HintBehaviour> hintPool;
    protected static Transform PoolTransform;

    public static HintBehaviour Create(UIWidget target, string text)
    {
        if (needInitPool) InitPool();

        HintBehaviour hintCopy = hintPool.Pop();
        hintCopy.transform.parent = target.transform;
        hintCopy.transform.localScale = Vector3.one;
        hintCopy.UpdateHint(target, text);
        return hintCopy;        
    }

    protected static void InitPool()
    {
        needInitPool = false; 
        PoolTransform = new GameObject("HintPool").transform;

        hintPool = new PoolHelper<HintBehaviour>(
            hint =>
            {
                // The lambda passed first deactivates an instance and moves it under the pool
                // object. The third lambda creates one from the prefab under
                // LocationUIController.Panel, and the fourth destroys one.
                hint.gameObject.SetActive(false);
                hint.transform.parent = PoolTransform;
            },
            null,
            () =>
            {
                GameObject hintPrefab = Instantiate(Resources.Load<GameObject>("GUI/Prefabs/HintPrefab"));
                hintPrefab.transform.parent = LocationUIController.Panel.gameObject.transform;
                return hintPrefab.GetComponent<HintBehaviour>();
            },
            hint =>
            {
                Destroy(hint.gameObject);
            },
            HINT_POOL_SIZE);
    }

    public static void Hide(HintBehaviour hint)
    {
        hintPool.Push(hint);       
    }

    public void UpdateHint(UIWidget target, string text)
    {
        // The object stays inactive during layout and is reactivated before UpdateAnchors, so the
        // anchors update with the final positions.
        gameObject.SetActive(false);
        Target = target;
        transform.parent = target.transform;

        Vector2 indent = NGUIMath.GetPivotOffset(target.pivot);
        Vector3 localPosition = Vector3.zero;
        // y puts the hint at the target's top edge. With a Bottom pivot the y offset is 0, so y
        // equals height; with a Top pivot the offset is 1, so y is 0.
        localPosition.y = target.height*(1f - indent.y);
        // This centres the hint horizontally. For a Left pivot the normalized x offset is -0.5, so
        // x = 0.5 * width.
        localPosition.x = -NGUIMath.GetPivotOffsetNormalized(target.pivot).x*target.width;
        localPosition.x = Mathf.Round(localPosition.x);
        localPosition.y = Mathf.Round(localPosition.y);
        transform.localPosition = localPosition;

        Arrow.pivot = UIWidget.Pivot.Bottom;
        Arrow.transform.localPosition = Vector3.zero;
        Arrow.transform.localRotation = Quaternion.identity;
        Arrow.flip = UISprite.Flip.Nothing;

        Label.text = text;
        Label.pivot = UIWidget.Pivot.Bottom;

        float indentToSide = 0;
        Vector3 tPos = target.transform.localPosition;

        // Overflow is measured against a panel centred on 0. For example, panel width 1000, tPos.x
        // -400, target width 100 and label width 200 give -550 < -500, so indentToSide = -(500 -
        // 550) = 50, and the label moves right by 50.
        if (tPos.x - target.width / 2f - Label.width / 2f < -target.panel.width / 2f)
        {
            indentToSide = -(target.panel.width / 2f - Math.Abs(tPos.x - target.width / 2f - Label.width / 2f));
        }
        else if (tPos.x + target.width / 2f + Label.width / 2f > target.panel.width / 2f)
        {
            indentToSide = target.panel.width / 2f - Math.Abs(tPos.x + target.width / 2f + Label.width / 2f);
        }

        Label.transform.localPosition = new Vector3(indentToSide, 16f);

        UpdateSprites();

        gameObject.SetActive(true);

        UpdateAnchors();
    }

    protected virtual void UpdateSprites()
    {
        // The fixed offsets 200, 201 and 202 place back, arrow and label in that order above the
        // target.
        Back.depth = Target.depth + 200;
        Arrow.depth = Target.depth + 201;
        Label.depth = Target.depth + 202;
    }

    protected virtual void UpdateAnchors()
    {
        Label.UpdateAnchors();
        Back.UpdateAnchors();
    }
}
