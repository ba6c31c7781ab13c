/*
 * Slides a panel between three states by tweening its local y position: hidden, showing only the
 * caption, or expanded with its item list. Each move computes its target from the widget bounds of
 * Caption and Items, starts a fresh TweenPosition, and swaps the up and down arrows when the tween
 * ends. While expanded, repositions of the items UITable tween to a new height, so the panel
 * follows list changes. Switch toggles between caption and expanded, and does nothing while
 * hidden.
 */
using System;
using UnityEngine;

public class ProgressPanel : MonoBehaviour
{
    public const int itemHeight = 60;
    public const int maxItemsCount = 5;

    private State _state;

    private TweenPosition _tweener;

    public GameObject Caption;
    public GameObject Items;
    public GameObject UpArrow;
    public GameObject DownArrow;

    public float Duration;

    /// <summary>
    /// The offset is subtracted in GetCaptionHeight and added back for the expanded height. For
    /// example, caption extents.y 20 gives 40-11=29, items extents.y 100 gives 200, and the
    /// expanded target is 200+29+11=240.
    /// </summary>
    private float _itemsBackgroundOffset = 11;

    public AnimationCurve ExpandCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
    public AnimationCurve CollapseCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));

    public void Awake()
    {
        var table = Items.GetComponent<UITable>();
        table.onReposition += OnTableReposition;
    }

    public void Switch()
    {
        switch (_state)
        {
            case State.Hidden:
                break;
            case State.CaptionShowed:
                Expand();
                break;
            case State.Expanded:
                Collapse();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public void ShowCaption()
    {
        // Works only from Hidden. The up arrow is shown at once rather than when the tween
        // finishes.
        if (_state != State.Hidden) return;
        float captionHeight = GetCaptionHeight();
        Tween(new Vector3(0, captionHeight, 0), CollapseCurve);
        _state = State.CaptionShowed;
        ShowUpArrow();
    }

    public void Hide()
    {
        if (_state == State.Hidden) return;
        // Hidden parks the panel at y = -4, and it is the only move that uses ExpandCurve.
        Tween(new Vector3(0, -4, 0), ExpandCurve);
        _state = State.Hidden;
    }

    public void Collapse()
    {
        if (_state != State.Expanded) return;
        float captionHeight = GetCaptionHeight();
        Tween(new Vector3(0, captionHeight, 0), CollapseCurve, ShowUpArrow);
        _state = State.CaptionShowed;
    }

    public void Expand()
    {
        // Unlike Collapse, this also runs from Hidden, going straight to the full height.
        if (_state == State.Expanded) return;
        float itemsHeight = GetItemsHeight();
        float captionHeight = GetCaptionHeight();
        Tween(new Vector3(0, itemsHeight + captionHeight + _itemsBackgroundOffset, 0), CollapseCurve, ShowDownArrow);
        _state = State.Expanded;
    }

    public void ForceExpand()
    {
        // Runs only when already expanded, to recompute the target after the content height
        // changes, the same way OnTableReposition does.
        if (_state != State.Expanded) return;
        
        float itemsHeight = GetItemsHeight();
        float captionHeight = GetCaptionHeight();
        
        Tween(new Vector3(0, itemsHeight + captionHeight + _itemsBackgroundOffset, 0), CollapseCurve, ShowDownArrow);
        _state = State.Expanded;
    }
    
    private float GetItemsHeight()
    {
        float itemsHeight = NGUIMath.CalculateRelativeWidgetBounds(Items.transform).extents.y;
        // Extents are half-sizes, so doubling gives the full height, capped at 360. For example,
        // extents 250 gives 500, which is clamped to 360.
        itemsHeight = Mathf.Min(360, 2 * itemsHeight);
        return itemsHeight;
    }

    public float GetCaptionHeight()
    {
        return NGUIMath.CalculateRelativeWidgetBounds(Caption.transform).extents.y * 2 - _itemsBackgroundOffset;
    }

    private void Tween(Vector3 from, Vector3 to, AnimationCurve curve, Action finished = null)
    {
        // While the game is closing no tween starts, but callers still change _state.
        if (Game.ClosingGame) return;
        // Each call adds a new TweenPosition that removes itself when done, replacing any still running.
        if (_tweener != null)
        {
            // Unity's Destroy is deferred to the end of the frame, so disabling first stops the
            // old tween from moving the panel for the rest of this frame.
            _tweener.enabled = false;
            Destroy(_tweener);
        }
        var tweener = gameObject.AddComponent<TweenPosition>();
        _tweener = tweener;
        tweener.duration = Duration;
        tweener.animationCurve = curve;
        tweener.from = from;
        tweener.to = to;
        tweener.onFinished.Add(new EventDelegate(() =>
            {
                if (finished != null)
                    finished();
                Destroy(tweener);
            }));
    }

    private void Tween(Vector3 to, AnimationCurve curve, Action finished = null)
    {
        // Starting from the current position lets an interrupted tween carry on smoothly from
        // where it stopped.
        Tween(transform.localPosition, to, curve, finished);
    }

    private void OnTableReposition()
    {
        if (_state != State.Expanded)
            return;

        float itemsHeight = GetItemsHeight();
        float captionHeight = GetCaptionHeight();
        Tween(new Vector3(0, itemsHeight + captionHeight + _itemsBackgroundOffset, 0), CollapseCurve, ShowDownArrow);
    }

    private void ShowUpArrow()
    {
        UpArrow.SetActive(true);
        // The down arrow is turned off one frame later, so both arrows are active for that frame.
        Helper.Wait1Frame(() => DownArrow.SetActive(false), "ProgressPanel");
    }

    private void ShowDownArrow()
    {
        DownArrow.SetActive(true);
        Helper.Wait1Frame(() => UpArrow.SetActive(false), "ProgressPanel");
    }

    public void Test()
    {
        Debug.Log(string.Format("Caption is enabled: {0}", Caption.GetComponent<UIWidget>().enabled));
    }

    private enum State
    {
        Hidden,
        CaptionShowed,
        Expanded
    }
}
