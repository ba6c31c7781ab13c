/*
 * Runs a tutorial overlay that blocks input everywhere except inside one highlighted rectangle.
 * Presses and clicks inside that rectangle are passed on to the object underneath. It also drives
 * the highlight visuals, a pointing arrow, and a dialog whose text is revealed one character at a
 * time. SetPosition stores the rectangle's centre X, Y and half-extents Width, Height in viewport
 * units. The hit tests, arrow, animation effect and spot shader all read these, so SetPosition
 * must run before them. Most visibility setters store value AND IsActive, so they store false
 * while the panel is inactive.
 */
using System;
using System.Collections;
using System.Linq;
using EZData;
using UnityEngine;

public class InputBlockerPanel : PanelControl
{
    /// <summary>
    /// Starts true, but Init sets IsActive to false.
    /// </summary>
    private bool _IsActive = true;
    /// <summary>
    /// Looked up from Spot in Init; UpdateSpotPosition assigns its material, so Spot must be set
    /// before Init runs.
    /// </summary>
    private UITexture _spotTex;
    /// <summary>
    /// A new material is built on each UpdateSpotPosition call, and the previous one is destroyed
    /// first.
    /// </summary>
    private Material _dynamicSpotMaterial;
    /// <summary>
    /// Loaded from Resources on the first read of ArrowSpriteGameObject that finds no stored
    /// sprite, then reused.
    /// </summary>
    private GameObject _arrowSpritePrefab;

    /// <summary>
    /// When non-null, a click inside the rectangle calls this instead of sending OnClick to the
    /// target and instead of AdditionalAction.
    /// </summary>
    public Action FakeAction;
    /// <summary>
    /// Runs after a forwarded OnClick, and only while FakeAction is null.
    /// </summary>
    public Action AdditionalAction;
    public Action DialogContinueAction;
    /// <summary>
    /// When set, every forwarded message goes straight to this object and no raycast is made.
    /// </summary>
    public GameObject TargetObject;

    private RectEffect rectEffect;
    private IEnumerator textAnimateRoutine;
    /// <summary>
    /// True only between a press that began inside the rectangle and its release, so only forwarded
    /// presses get a matching release.
    /// </summary>
    private bool pressing;
    /// <summary>
    /// The release is sent to whatever lies under the press position, not under the current
    /// pointer.
    /// </summary>
    private Vector3 pressStartPos;
    /// <summary>
    /// Checked before each step of the text animation; when set, the full text is shown at once.
    /// </summary>
    private bool _forceStopTextAnimation;
    /// <summary>
    /// Together with _cachedTargetObject, this suppresses a repeat OnClick on the same object
    /// within 2 seconds.
    /// </summary>
    private DateTime lastTime = DateTime.MinValue;
    private GameObject _cachedTargetObject;

    /// <summary>
    /// Width and Height hold half the sizes given to SetPosition; X and Y are the centre, all in
    /// viewport units.
    /// </summary>
    private float Width;
    private float Height;
    private float X;
    private float Y;

    #region TutorialDialogVisibleProperty

    private readonly Property<bool> _privateTutorialDialogVisibleProperty = new Property<bool>();

    public event EmptyHandler TutorialDialogVisibleChanged;

    public Property<bool> TutorialDialogVisibleProperty
    {
        get
        {
            return _privateTutorialDialogVisibleProperty;
        }
    }

    public bool TutorialDialogVisible
    {
        get
        {
            return TutorialDialogVisibleProperty.GetValue();
        }

        set
        {
            // The stored value before this set, used by the change check below.
            bool wasVisible = TutorialDialogVisible;

            TutorialDialogVisibleProperty.SetValue(IsActive && value);

            // Showing the dialog hides the bottom panel and turns off the progress widget's
            // tutorial visibility; hiding the dialog restores both.
            Ngui.gui.BottomPanel.Visible = !(IsActive && value);
			Ngui.gui.ProgressWidget.ChangeTutorialVisibility(!(IsActive && value));

            // This compares the previous stored value with the requested value. So while IsActive
            // is false, a request of true still raises the event, even though false is stored.
            if (wasVisible != value && TutorialDialogVisibleChanged != null)
            {
                TutorialDialogVisibleChanged();
            }
        }
    }

    #endregion

    #region SpotProperty

    private readonly Property<GameObject> _privateSpotProperty = new Property<GameObject>();

    public Property<GameObject> SpotProperty
    {
        get
        {
            return _privateSpotProperty;
        }
    }

    public GameObject Spot
    {
        get
        {
            return SpotProperty.GetValue();
        }

        set
        {
            SpotProperty.SetValue(value);
        }
    }

    #endregion

    #region ArrowProperty

    private readonly Property<GameObject> _privateArrowProperty = new Property<GameObject>();

    public Property<GameObject> ArrowProperty
    {
        get
        {
            return _privateArrowProperty;
        }
    }

    public GameObject Arrow
    {
        get
        {
            return ArrowProperty.GetValue();
        }

        set
        {
            ArrowProperty.SetValue(value);
        }
    }

    #endregion

    #region ArrowSpriteGameObjectProperty

    private readonly Property<GameObject> _privateArrowSpriteGameObjectProperty = new Property<GameObject>();

    public Property<GameObject> ArrowSpriteGameObjectProperty
    {
        get
        {
            return _privateArrowSpriteGameObjectProperty;
        }
    }

    public GameObject ArrowSpriteGameObject
    {
        get
        {
            // The local name shadows the component's gameObject; it holds the stored sprite, or a
            // new one created below.
            GameObject gameObject = ArrowSpriteGameObjectProperty.GetValue();

            if (gameObject == null)
            {
                // The prefab loads only once; each instance is parented to Arrow at zero offset
                // and unit scale, so Arrow must be set before the first read.
                if (_arrowSpritePrefab == null)
                {
                    _arrowSpritePrefab = Resources.Load<GameObject>("Tutorial/movableArrow");
                }

                gameObject = Instantiate(_arrowSpritePrefab) as GameObject;
                gameObject.transform.parent = Arrow.transform;
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localScale = Vector3.one;

                ArrowSpriteGameObjectProperty.SetValue(gameObject);
            }

            return ArrowSpriteGameObjectProperty.GetValue();
        }

        set
        {
            ArrowSpriteGameObjectProperty.SetValue(value);
        }
    }

    #endregion

    #region AnimationEffectProperty

    private readonly Property<GameObject> _privateAnimationEffectProperty = new Property<GameObject>();

    public Property<GameObject> AnimationEffectProperty
    {
        get
        {
            return _privateAnimationEffectProperty;
        }
    }

    public GameObject AnimationEffect
    {
        get
        {
            return AnimationEffectProperty.GetValue();
        }

        set
        {
            AnimationEffectProperty.SetValue(value);
        }
    }

    #endregion

    #region NextButtonGameObjectProperty

    private readonly Property<GameObject> _privateNextButtonGameObjectProperty = new Property<GameObject>();

    public Property<GameObject> NextButtonGameObjectProperty
    {
        get
        {
            return _privateNextButtonGameObjectProperty;
        }
    }

    public GameObject NextButtonGameObject
    {
        get
        {
            return NextButtonGameObjectProperty.GetValue();
        }

        set
        {
            NextButtonGameObjectProperty.SetValue(value);
        }
    }

    #endregion

    #region ArrowWidthProperty

    private readonly Property<int> _privateArrowWidthProperty = new Property<int>();

    public Property<int> ArrowWidthProperty
    {
        get
        {
            return _privateArrowWidthProperty;
        }
    }

    public int ArrowWidth
    {
        get
        {
            return ArrowWidthProperty.GetValue();
        }

        set
        {
            ArrowWidthProperty.SetValue(value);
        }
    }

    #endregion

    #region SpotVisibleProperty

    private readonly Property<bool> _privateSpotVisibleProperty = new Property<bool>();

    public Property<bool> SpotVisibleProperty
    {
        get
        {
            return _privateSpotVisibleProperty;
        }
    }

    public bool SpotVisible
    {
        get
        {
            return SpotVisibleProperty.GetValue();
        }

        set
        {
            // Since IsActive is read at set time, a flag set while inactive stays false after
            // IsActive turns true, until it is set again.
            SpotVisibleProperty.SetValue(IsActive && value);
        }
    }

    #endregion

    #region BlockerVisibleProperty

    private readonly Property<bool> _privateBlockerVisibleProperty = new Property<bool>();

    public Property<bool> BlockerVisibleProperty
    {
        get
        {
            return _privateBlockerVisibleProperty;
        }
    }

    public bool BlockerVisible
    {
        get
        {
            return BlockerVisibleProperty.GetValue();
        }

        set
        {
            BlockerVisibleProperty.SetValue(IsActive && value);
        }
    }

    #endregion

    #region ArrowVisibleProperty

    private readonly Property<bool> _privateArrowVisibleProperty = new Property<bool>();

    public Property<bool> ArrowVisibleProperty
    {
        get
        {
            return _privateArrowVisibleProperty;
        }
    }

    public bool ArrowVisible
    {
        get
        {
            return ArrowVisibleProperty.GetValue();
        }

        set
        {
            ArrowVisibleProperty.SetValue(IsActive && value);
        }
    }

    #endregion

    #region RectEffectVisibleProperty

    private readonly Property<bool> _privateRectEffectVisibleProperty = new Property<bool>();

    public Property<bool> RectEffectVisibleProperty
    {
        get
        {
            return _privateRectEffectVisibleProperty;
        }
    }

    public bool RectEffectVisible
    {
        get
        {
            return RectEffectVisibleProperty.GetValue();
        }

        set
        {
            RectEffectVisibleProperty.SetValue(IsActive && value);
        }
    }

    #endregion

    #region RoundEffectVisibleProperty

    private readonly Property<bool> _privateRoundEffectVisibleProperty = new Property<bool>();

    public Property<bool> RoundEffectVisibleProperty
    {
        get
        {
            return _privateRoundEffectVisibleProperty;
        }
    }

    public bool RoundEffectVisible
    {
        get
        {
            return RoundEffectVisibleProperty.GetValue();
        }

        set
        {
            // Unlike the other visibility flags, this one stores the value as given, whatever
            // IsActive is.
            RoundEffectVisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region DialogShadingVisibleProperty

    private readonly Property<bool> _privateDialogShadingVisibleProperty = new Property<bool>();

    public Property<bool> DialogShadingVisibleProperty
    {
        get
        {
            return _privateDialogShadingVisibleProperty;
        }
    }

    public bool DialogShadingVisible
    {
        get
        {
            return DialogShadingVisibleProperty.GetValue();
        }

        set
        {
            DialogShadingVisibleProperty.SetValue(IsActive && value);
        }
    }

    #endregion

    #region ScrollBlockerProperty

    private readonly Property<GameObject> _privateScrollBlockerProperty = new Property<GameObject>();

    public Property<GameObject> ScrollBlockerProperty
    {
        get
        {
            return _privateScrollBlockerProperty;
        }
    }

    public GameObject ScrollBlocker
    {
        get
        {
            return ScrollBlockerProperty.GetValue();
        }

        set
        {
            ScrollBlockerProperty.SetValue(value);
        }
    }

    #endregion

    #region AnimationEffectHeightProperty

    private readonly Property<int> _privateAnimationEffectHeightProperty = new Property<int>();

    public Property<int> AnimationEffectHeightProperty
    {
        get
        {
            return _privateAnimationEffectHeightProperty;
        }
    }

    public int AnimationEffectHeight
    {
        get
        {
            return AnimationEffectHeightProperty.GetValue();
        }

        set
        {
            AnimationEffectHeightProperty.SetValue(value);
        }
    }

    #endregion

    #region AnimationEffectWidthProperty

    private readonly Property<int> _privateAnimationEffectWidthProperty = new Property<int>();

    public Property<int> AnimationEffectWidthProperty
    {
        get
        {
            return _privateAnimationEffectWidthProperty;
        }
    }

    public int AnimationEffectWidth
    {
        get
        {
            return AnimationEffectWidthProperty.GetValue();
        }

        set
        {
            // Values above 99% of the screen width (truncated) are stored 10 smaller. For example,
            // with Screen.width 1000 the limit is 990: 1000 is stored as 990, while 990 is stored
            // unchanged.
            if (value > (int)(Screen.width * 0.99f))
            {
                AnimationEffectWidthProperty.SetValue(value - 10);
            }
            else
            {
                AnimationEffectWidthProperty.SetValue(value);
            }
        }
    }

    #endregion

    #region ContinueCaptionProperty

    private readonly Property<string> _privateContinueCaptionProperty = new Property<string>();

    public Property<string> ContinueCaptionProperty
    {
        get
        {
            return _privateContinueCaptionProperty;
        }
    }

    public string ContinueCaption
    {
        get
        {
            return ContinueCaptionProperty.GetValue();
        }

        set
        {
            ContinueCaptionProperty.SetValue(value);
        }
    }

    #endregion

    #region DescriptionTextProperty

    private readonly Property<string> _privateDescriptionTextProperty = new Property<string>();

    public Property<string> DescriptionTextProperty
    {
        get
        {
            return _privateDescriptionTextProperty;
        }
    }

    public string DescriptionText
    {
        get
        {
            return DescriptionTextProperty.GetValue();
        }

        set
        {
            DescriptionTextProperty.SetValue(value);
        }
    }

    #endregion

    public bool IsActive
    {
        get
        {
            return _IsActive;
        }

        set
        {
            _IsActive = value;
            // Turning IsActive on or off also shows or hides the whole panel.
            Visible = value;
        }
    }

    /// <summary>
    /// Looks up the spot texture, deactivates the panel and sizes the arrow to 20% of the screen
    /// width (1080 gives 216). It also seeds textAnimateRoutine, so the first AnimateText call has
    /// an enumerator to stop.
    /// </summary>
    public override void Init()
    {
        base.Init();
        if (Spot != null)
        {
            _spotTex = Spot.GetComponent<UITexture>();
        }

        IsActive = false;
        ArrowWidth = (int)(0.2f * Screen.width);
        textAnimateRoutine = AnimateTextRoutine(String.Empty);
    }

    /// <summary>
    /// Forwards OnPress(true) when the pointer is inside the rectangle; outside it, pressing is
    /// cleared and nothing is sent.
    /// </summary>
    public void ScrollBlockerPressStart()
    {
        // On mobile with no touch there is nothing to read, so the method returns and leaves
        // pressing as it was.
        if (Application.isMobilePlatform && Input.touchCount < 1)
        {
            return;
        }

        Vector3 pos = Vector3.zero;
        if (Application.isMobilePlatform)
        {
            pos = Input.GetTouch(0).position;
        }
        else
        {
            pos = Input.mousePosition;
        }

        Vector3 point = Ngui.Camera.ScreenToViewportPoint(pos);
        // The bounds are inclusive: with X 0.5 and Width 0.1 (a full width of 0.2), viewport x
        // from 0.4 to 0.6 passes.
        if (point.x > X + Width || point.x < X - Width || point.y > Y + Height || point.y < Y - Height)
        {
            pressing = false;
            return;
        }

        pressStartPos = pos;
        pressing = true;
        SendMessageToObject(pos, "OnPress", true);
    }

    /// <summary>
    /// Sends OnPress(false) at the stored press position, only if the matching press was forwarded.
    /// </summary>
    public void ScrollBlockerPressEnd()
    {
        if (pressing)
        {
            pressing = false;
            SendMessageToObject(pressStartPos, "OnPress", false);
        }
    }

    /// <summary>
    /// Uses the same input source and rectangle test as ScrollBlockerPressStart, but keeps no press
    /// state.
    /// </summary>
    public void ScrollBlockerClick()
    {        
        if (Application.isMobilePlatform && Input.touchCount < 1)
        {
            return;
        }

        Vector3 pos = Vector3.zero;
        if (Application.isMobilePlatform)
        {
            pos = Input.GetTouch(0).position;
        }
        else
        {
            pos = Input.mousePosition;
        }

        Vector3 point = Ngui.Camera.ScreenToViewportPoint(pos);
        if (point.x > X + Width || point.x < X - Width || point.y > Y + Height || point.y < Y - Height)
        {
            return;
        }

        SendMessageToObject(pos, "OnClick");
    }

    /// <summary>
    /// Tapping the dialog makes the running text animation jump to the full text on its next step.
    /// </summary>
    public void TutorialDialogClick()
    {
        _forceStopTextAnimation = true;
    }

    public void DialogContinueClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", string.Empty);

        if (DialogContinueAction != null)
        {
            DialogContinueAction();
        }
    }

    /// <summary>
    /// Restarts the dialog text animation. The coroutine is stopped and started on TutorialManager,
    /// because Unity only stops an IEnumerator coroutine on the behaviour that started it.
    /// </summary>
    public void AnimateText(string text)
    {
        DescriptionText = string.Empty;
        TutorialManager.Instance.StopCoroutine(textAnimateRoutine);

        // With empty or null text nothing is animated, and the next button is offered straight
        // away.
        if (string.IsNullOrEmpty(text))
        {
            ShowNextButton();
            return;
        }

        textAnimateRoutine = AnimateTextRoutine(text);
        // The flag is cleared before the start, so an earlier dialog tap does not cut the new text
        // short.
        _forceStopTextAnimation = false;
		TutorialManager.Instance.StartCoroutine(textAnimateRoutine);
    }

    #region Private

    /// <summary>
    /// Moves the "[a]" marker one character further into the text every 0.025 seconds. For "Hi!",
    /// it shows "H[a]i!" and then "Hi[a]!". On the third step it shows "Hi!" and calls
    /// ShowNextButton, then waits once more and ends.
    /// </summary>
    private IEnumerator AnimateTextRoutine(string text)
    {
        // Set before the first wait, so the marker starts ahead of all the text.
        DescriptionText = "[a]" + text;

        for (int i = 1; i <= text.Length; i++)
        {
            if (_forceStopTextAnimation)
            {
                DescriptionText = text;
                ShowNextButton();
                yield break;
            }

            if (i == text.Length)
            {
                DescriptionText = text;
                ShowNextButton();
            }
            else
            {
                string subStr1 = text.Substring(0, i);
                string subStr2 = text.Substring(i, text.Length - i);

                DescriptionText = subStr1 + "[a]" + subStr2;
            }

            yield return new WaitForSeconds(0.025f);
        }
    }

    /// <summary>
    /// Reads through Ngui.gui.InputBlockerPanel, not this instance. It acts only while that panel's
    /// dialog is visible and its next button exists and is inactive.
    /// </summary>
    private void ShowNextButton()
    {
        if (Ngui.gui.InputBlockerPanel.TutorialDialogVisible && Ngui.gui.InputBlockerPanel.NextButtonGameObject != null && !Ngui.gui.InputBlockerPanel.NextButtonGameObject.activeSelf)
        {
            Ngui.gui.InputBlockerPanel.NextButtonGameObject.SetActive(true);
            TweenAlpha ta = Ngui.gui.InputBlockerPanel.NextButtonGameObject.GetComponent<TweenAlpha>();
            if (ta != null)
            {
                // A tweenFactor of 1 puts the alpha tween at its end state when the button
                // appears.
                ta.tweenFactor = 1f;
            }
        }
    }

    /// <summary>
    /// Finds a receiver for a pointer message and sends it. It tries TargetObject first, then the
    /// UI widget under the point with the highest raycastDepth, then a 2D physics hit from the main
    /// camera. ScrollBlocker must be set even when TargetObject is, because its collider is
    /// re-enabled at the end.
    /// </summary>
    private void SendMessageToObject(Vector3 clickPosition, string methodName, object value = null)
    {
        GameObject go = null;
        if (TargetObject != null)
        {
            go = TargetObject;
        }
        else
        {
            Ray ray;
            ray = new Ray();
            // The blocker's collider is turned off, so the raycast can hit what lies beneath the
            // blocker.
            ScrollBlocker.GetComponent<Collider>().enabled = false;
            ray = Ngui.Camera.ScreenPointToRay(clickPosition);
            RaycastHit[] hits = Physics.RaycastAll(ray, float.PositiveInfinity);

            if (hits != null && hits.Length > 0)
            {
                // Because depth starts at 0 and the test is strict, widgets whose raycastDepth is
                // 0 or less are never chosen.
                int depth = 0;
                UIWidget currentWidget = null;
                foreach (var hit in hits)
                {
                    var widget = hit.collider.gameObject.GetComponent<UIWidget>();
                    if (widget != null && widget.raycastDepth > depth)
                    {
                        depth = widget.raycastDepth;
                        currentWidget = widget;
                    }
                }

                if (currentWidget != null)
                {
                    go = currentWidget.gameObject;
                }
            }

            if (go == null)
            {
                ray = Camera.main.ScreenPointToRay(clickPosition);
                // Only the x and y of the ray's origin and direction are used for the 2D cast.
                var hit = Physics2D.Raycast(new Vector2(ray.origin.x, ray.origin.y), new Vector2(ray.direction.x, ray.direction.y), float.PositiveInfinity);
                if (hit.collider != null)
                {
                    go = hit.collider.gameObject;
                }
            }
        }

        if (string.Equals(methodName, "OnClick"))
        {
            // A click goes through when the target differs from the last one or more than 2
            // seconds have passed. For example, clicks on the same button at 0 s and 1.5 s send
            // one click, but a third click at 2.5 s is sent. The time and target are recorded even
            // when no target was found.
            if (_cachedTargetObject != go || (DateTime.Now - lastTime).TotalSeconds > 2)
            {
                lastTime = DateTime.Now;
                _cachedTargetObject = go;
                if (FakeAction == null && go != null)
                {
                    go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
                }

                if (FakeAction == null && AdditionalAction != null)
                {
                    AdditionalAction();
                }

                if (FakeAction != null)
                {
                    FakeAction();
                }
            }

        }
        else if (go != null)
        {
            go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        // Runs on every path, restoring the collider that was disabled above.
        ScrollBlocker.GetComponent<Collider>().enabled = true;
    }

    public void HideElements()
    {
        SpotVisible = false;
        DialogShadingVisible = false;
        // Going through the TutorialDialogVisible setter also brings back the bottom panel and the
        // progress widget.
        TutorialDialogVisible = false;
        BlockerVisible = false;
        ArrowVisible = false;
        RectEffectVisible = false;
		RoundEffectVisible = false;
    }

    /// <summary>
    /// Clears only DialogContinueAction; FakeAction and AdditionalAction keep their values.
    /// </summary>
    public void ClearActions()
    {
        DialogContinueAction = null;
    }

    /// <summary>
    /// The components are read in the order x, y, width, height.
    /// </summary>
    public void SetPosition(Vector4 pos)
    {
        SetPosition(pos.x, pos.y, pos.z, pos.w);
    }

    public void SetPosition(float x, float y, float width, float height)
    {
        X = x;
        Y = y;
        // Full sizes are stored halved, so a width of 0.3 becomes a Width of 0.15, the distance
        // from centre to edge.
        Width = width / 2;
        Height = height / 2;
    }

    /// <summary>
    /// A one-time offset for the next UpdateArrowPosition() call, which resets it to zero.
    /// </summary>
    protected Vector2 arrowOffset;

    public void SetArrowOffset(Vector2 offset)
    {
        arrowOffset = offset;
    }

    /// <summary>
    /// Places the arrow at the rectangle's centre plus arrowOffset. The screen point is used
    /// directly as the arrow's local position, and the sprite copies the arrow's world position.
    /// </summary>
    public void UpdateArrowPosition()
    {
        Vector3 arrowPos = Ngui.Camera.ViewportToScreenPoint(new Vector3(X + arrowOffset.x, Y + arrowOffset.y, 0f));

        Arrow.gameObject.transform.localPosition = arrowPos;
        ArrowSpriteGameObject.transform.position = Arrow.gameObject.transform.position;

        // Targets in the lowest quarter of the viewport get the arrow turned 90 degrees about z;
        // all others get no rotation.
        if (Y < 0.25f)
        {
            Arrow.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
        }
        else
        {
            Arrow.gameObject.transform.localEulerAngles = Vector3.zero;
        }

        SetArrowOffset(Vector2.zero);
    }

    /// <summary>
    /// Places the arrow at the centre with caller-given Euler angles; it ignores arrowOffset and
    /// leaves it unchanged.
    /// </summary>
    public void UpdateArrowPosition(Vector3 direction)
    {
        Vector3 arrowPos = Ngui.Camera.ViewportToScreenPoint(new Vector3(X, Y, 0f));

        Arrow.gameObject.transform.localPosition = arrowPos;
        ArrowSpriteGameObject.transform.position = Arrow.gameObject.transform.position;
        Arrow.gameObject.transform.localEulerAngles = direction;
    }

    /// <summary>
    /// Centres the animation effect on the rectangle and sizes it in pixels from the half-extents.
    /// For example, Width 0.15 on a 1000-pixel screen gives (int)(1000 × 0.3) = 300, which then
    /// passes through the AnimationEffectWidth cap.
    /// </summary>
    public void UpdateAnimationEffectPosition()
    {
        Vector3 position = Ngui.Camera.ViewportToScreenPoint(new Vector3(X, Y, 0f));
        AnimationEffect.gameObject.transform.localPosition = position;
        AnimationEffectWidth = (int)(Screen.width * (2f * Width));
        AnimationEffectHeight = (int)(Screen.height * (2f * Height));

        if (rectEffect == null)
        {
            // Found once, including inactive children; AnimationEffect must contain at least one
            // RectEffect.
            rectEffect = AnimationEffect.GetComponentsInChildren<RectEffect>(true)[0];
        }

        rectEffect.SetSize(Width, Height);
    }

    /// <summary>
    /// Rebuilds the highlight material from the rectangle.
    /// </summary>
    public void UpdateSpotPosition()
    {
        if (_dynamicSpotMaterial != null)
        {
            Destroy(_dynamicSpotMaterial);
        }

        // A half-width over 0.45 (wider than 0.9 of the viewport) uses the list shader with the
        // centre and half-extents. Narrower rectangles get an ellipse given by two foci and a
        // distance sum.
        if (Width > 0.45f)
        {
            _dynamicSpotMaterial = new Material(Shader.Find("Custom/TutorialListSelectionShader"));
            _dynamicSpotMaterial.SetFloat("_U", X);
            _dynamicSpotMaterial.SetFloat("_V", Y);
            _dynamicSpotMaterial.SetFloat("_W", Width);
            _dynamicSpotMaterial.SetFloat("_H", Height);
        }
        else
        {
            _dynamicSpotMaterial = new Material(Shader.Find("Custom/TutorialSpotShader"));
            float a = Mathf.Max(Height, Width);
            float b = Mathf.Min(Height, Width);

            // With a zero extent there is no ellipse; both foci sit at the centre and D is 0.
            if (a == 0 || b == 0)
            {
                _dynamicSpotMaterial.SetFloat("_U1", X);
                _dynamicSpotMaterial.SetFloat("_V1", Y);
                _dynamicSpotMaterial.SetFloat("_U2", X);
                _dynamicSpotMaterial.SetFloat("_V2", Y);
                _dynamicSpotMaterial.SetFloat("_D", 0f);
                return;
            }

            bool isHorizontal = Width > Height;
            // Scaling both semi-axes by √2 makes the ellipse pass through the rectangle's corners,
            // since w²/(2w²) + h²/(2h²) = 1.
            a *= Mathf.Sqrt(2f);
            b *= Mathf.Sqrt(2f);
            float d = 2 * a;
            // l = a·√(1 − b²/a²) = √(a² − b²) is the focal distance. For Width 0.2 and Height 0.1:
            // a² = 0.08, b² = 0.02, l ≈ 0.245, d ≈ 0.566.
            float k = Mathf.Sqrt(1f - b * b / (a * a));
            float l = a * k;
            float x1 = X;
            float y1 = Y;
            float x2 = x1;
            float y2 = y1;
            // The foci lie along the longer axis; on a tie this takes the vertical branch, but l
            // is 0 there, so the result is a circle.
            if (isHorizontal)
            {
                x1 -= l;
                x2 += l;
            }
            else
            {
                y1 -= l;
                y2 += l;
            }

            _dynamicSpotMaterial.SetFloat("_U1", x1);
            _dynamicSpotMaterial.SetFloat("_V1", y1);
            _dynamicSpotMaterial.SetFloat("_U2", x2);
            _dynamicSpotMaterial.SetFloat("_V2", y2);
            _dynamicSpotMaterial.SetFloat("_D", d);
        }

        _spotTex.material = _dynamicSpotMaterial;
    }

    #endregion
}
