/*
 * A tab button that shows one of two effect objects while its content reports that progress is
 * running. The constructor subscribes to the content's start and finish events and takes its
 * starting state from IsProgressActive; Clean unsubscribes from both. CreateControls finds the
 * "FireEffectOn" and "FireEffectOff" children, and until then the handlers and Selected only
 * change the flag. While progress runs, a selected tab shows the active object and an unselected
 * tab shows the inactive one; when progress ends both are hidden. RectChanged scales both objects
 * to the widget width.
 */
using UnityEngine;

public class ProgressTabButton : TabButton {
    private GameObject _active;
    private GameObject _inactive;
    /// <summary>
    /// This starts from IsProgressActive and then follows the content's events.
    /// </summary>
    private bool _progressEnabled;

    private readonly ITabProgressContent _content;

    public ProgressTabButton(ITabProgressContent content, string prefabName = null, string caption = null, string spriteIcon = "") : base(prefabName, caption, spriteIcon) {
        _content = content;
        _content.ProgressStarted += ContentOnProgressStarted;
        _content.ProgressFinished += ContentOnProgressFinished;
        _progressEnabled = _content.IsProgressActive;
    }

    public override bool Selected {
        get {
            return SelectedProperty.GetValue();
        }
        set {
            SelectedProperty.SetValue(value);
            ClickEffectEnable = Selected;
            // Only _active is checked here; both objects are assigned together in CreateControls.
            if (_progressEnabled && _active != null) {
                _active.SetActive(Selected);
                _inactive.SetActive(!Selected);
            }
        }
    }

    /// <summary>
    /// Subclasses can override this to use another child. If the child is missing, Find returns
    /// null and reading gameObject throws.
    /// </summary>
    protected virtual GameObject ActivePath {
        get {
            return Instance.transform.Find("FireEffectOn").gameObject;
        }
    }

    protected virtual GameObject InactivePath {
        get {
            return Instance.transform.Find("FireEffectOff").gameObject;
        }
    }

    public override void Clean() {
        base.Clean();
        _content.ProgressStarted -= ContentOnProgressStarted;
        _content.ProgressFinished -= ContentOnProgressFinished;
    }

    /// <summary>
    /// Both objects are hidden whatever the selection, and the flag stops Selected from showing
    /// them again.
    /// </summary>
    private void ContentOnProgressFinished() {
        _progressEnabled = false;
        if (_active != null) {
            _active.SetActive(false);
        }
        if (_inactive != null) {
            _inactive.SetActive(false);
        }
    }

    /// <summary>
    /// The visible object is chosen from the current selection right away.
    /// </summary>
    private void ContentOnProgressStarted() {
        _progressEnabled = true;
        if (_active != null) {
            _active.SetActive(Selected);
        }
        if (_inactive != null) {
            _inactive.SetActive(!Selected);
        }
    }

    protected override void RectChanged() {
        base.RectChanged();
        // For example, a width of 200 gives 200 / 100 - 0.3 = 1.7, then 1.7 / 100 * 90 = 1.53 as
        // the x scale.
        float coef = UIWidget.width / 100f - 0.3f;
        coef = coef / 100f * 90f;
        if (_inactive != null) {
            _inactive.transform.localScale = new Vector3(coef, _inactive.transform.localScale.y, 2.2f);
        }
        if (_active != null) {
            // The active object also takes its y scale from the inactive object; only the fixed z
            // differs, 2.5 against 2.2.
            _active.transform.localScale = new Vector3(coef, _inactive.transform.localScale.y, 2.5f);
        }
    }

    protected override void CreateControls() {
        base.CreateControls();
        _active = ActivePath;
        _inactive = InactivePath;
    }
}
