/*
 * Shows a waiting spinner on an NGUI widget. StartAnimation runs a coroutine on the shared Ngui
 * instance. After five frames, that coroutine instantiates a cached prefab as a child of the
 * widget and stores it in the returned AnimationData. StopAnimation checks both fields, so it
 * handles a null data, a coroutine still in its delay, and a spinner already shown.
 * CreateWaitAnimation is public and also serves the black-and-white helper directly.
 */
using System.Collections;
using UnityEngine;

public class ImageWaitAnimationHelper
{
    public class AnimationData
    {
        public IEnumerator Coroutine;
        public GameObject Animation;
    }

    private static GameObject _resourceWaitAnimation;

    public ImageWaitAnimationHelper() { }

    public static AnimationData StartAnimation(UIWidget widget, Vector2 animationPosition = new Vector2())
    {
        var data = new AnimationData();
        // The coroutine is stored before it starts so that StopAnimation can cancel it during the
        // frame delay.
        data.Coroutine = AnimationCoroutine(widget, data, animationPosition);
        Ngui.Instance.StartCoroutine(data.Coroutine);
        return data;
    }

    public static void StopAnimation(AnimationData data)
    {
        if (data == null)
        {
            return;
        }

        if (data.Coroutine != null)
        {
            Ngui.Instance.StopCoroutine(data.Coroutine);
        }
        data.Coroutine = null;

        if (data.Animation != null)
        {
            Object.DestroyObject(data.Animation);
        }
        data.Animation = null;
    }

    static IEnumerator AnimationCoroutine(UIWidget widget, AnimationData data, Vector2 animationPosition)
    {
        // Wait 5 frames for the parent widget to initialize.
        for (int i = 5; i > 0; i--)
        {
            yield return null;
        }
        data.Animation = CreateWaitAnimation(widget, animationPosition, widget.depth);
        // Clearing Coroutine tells StopAnimation there is nothing left to stop.
        data.Coroutine = null;
    }

    public static GameObject CreateWaitAnimation(UIWidget widget, Vector2 animationPosition, int depth)
    {
        // The prefab is loaded on first use and cached in a static field that all calls share.
        if (_resourceWaitAnimation == null)
        {
            _resourceWaitAnimation = Resources.Load<GameObject>("GUI/Prefabs/ResourceWaitAnimation");
        }

        // animation position
        Vector2 pos = animationPosition.Equals(Vector2.zero) ? Vector2.zero : animationPosition;

        // The position starts at animationPosition, which defaults to the widget's local origin,
        // and shifts by half the widget's size according to its anchor. The division is integer
        // division: a left-anchored widget 201 wide moves the spinner 100 to the right.
        if (Helper.IsLeftAnchor(widget))
        {
            pos.x += widget.width / 2;
        }
        else if (Helper.IsRightAnchor(widget))
        {
            pos.x -= widget.width / 2;
        }

        if (Helper.IsTopAnchor(widget))
        {
            pos.y -= widget.height / 2;
        }
        else if (Helper.IsBottomAnchor(widget))
        {
            pos.y += widget.height / 2;
        }
        // end animation position

        GameObject wait = (GameObject)Object.Instantiate(_resourceWaitAnimation);
        wait.transform.parent = widget.transform;
        wait.transform.localPosition = pos;
        wait.transform.localScale = Vector3.one;

        // wait depth
        UIWidget waitWidget = wait.GetComponent<UIWidget>();

        if (waitWidget)
        {
            waitWidget.depth = depth;
        }
        // end wait depth
 
        // scale animation
        const int DefaultSize = 50;

        // The prefab's own size is kept for widgets between these bounds. Widgets at least 300x300
        // get a square twice the prefab's width. Widgets with either side at most 100 get a 50x50
        // square.
        if (widget.width >= (DefaultSize * 6) && widget.height >= (DefaultSize * 6)) // More then 300x300 px
        {
            waitWidget.width = waitWidget.height = 2 * waitWidget.width;
        }
        else if (widget.width <= (DefaultSize * 2) || widget.height <= (DefaultSize * 2)) // Less then 100x100 px
        {
            waitWidget.width = waitWidget.height = DefaultSize;
        }
        // end scale animation

        return wait;
    }

}
