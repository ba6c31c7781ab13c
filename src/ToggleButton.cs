/*
 * Two-state switch whose knob can be clicked or dragged between an on and an off position. Awake
 * takes both positions from where the on and off sprites sit in the scene, and the vector between
 * them is the only direction a drag can move the knob. OnDrag projects the accumulated drag onto
 * that direction, clamps it to the full travel and previews the result. On release, a drag longer
 * than SLIDE_THRESHOLD of the travel flips the state, and a shorter one snaps back.
 */
using UnityEngine;

public class ToggleButton : MonoBehaviour
{
    #region Private constants
    /// <summary>
    /// The fraction of the full travel a drag must exceed to flip the switch: with 100 units of
    /// travel, a drag of 60 flips it and a drag of 50 does not.
    /// </summary>
    private const float SLIDE_THRESHOLD = 0.59f;
    #endregion //constants

    #region Private fields
    private Vector3 _offPosition;
    private Vector3 _onPosition;
    /// <summary>
    /// Points from the on position to the off position; its length is the full travel.
    /// </summary>
    private Vector3 _normalVector;

    private float _toggleSqrDistance;

    /// <summary>
    /// Drag accumulated since the press began, converted to local units by the panel scale.
    /// </summary>
    private Vector2 _totalDelta;
    /// <summary>
    /// The last clamped projection of the drag, which OnPress reuses on release.
    /// </summary>
    private Vector3 _lastNormalDelta;

    private bool _wasDrag;
    #endregion //fields

    #region Monobehaviour
    void Awake()
    {
        // Нужно обязательно установить позиции спрайтов в нулевые координаты к началу игры, иначе всё сломается при следующем вызове OnPress
        _offPosition = OffSprite.transform.localPosition;
        _onPosition = OnSprite.transform.localPosition;
        _normalVector = _offPosition - _onPosition;
        _toggleSqrDistance = _normalVector.sqrMagnitude;
        OnSprite.transform.localPosition = Vector3.zero;
        OffSprite.transform.localPosition = Vector3.zero;

        // Starts in the off state without raising StateChanged.
        SetState(false);
    }
    #endregion

    #region Public fields
    public UIWidget Button;

    public UISprite OnSprite;
    public UISprite OnBackground;

    public UISprite OffSprite;
    public UISprite OffBackground;
    #endregion //fields

    #region Public methods
    public event ParameterHandler<bool> StateChanged;

    public bool IsOn { get; private set; }

    public void SetState(bool setOn, bool fireEvent = false)
    {
        IsOn = setOn;

        OnSprite.gameObject.SetActive(setOn);
        OnBackground.gameObject.SetActive(setOn);

        OffSprite.gameObject.SetActive(!setOn);
        OffBackground.gameObject.SetActive(!setOn);

        // Puts the knob at the endpoint for the new state, dropping any drag offset.
        Button.transform.localPosition = IsOn ? _onPosition : _offPosition;

        // Callers that mirror outside data leave fireEvent false, so only user actions reach
        // StateChanged.
        if (!fireEvent)
        {
            return;
        }

        //Call all delegates
        if (StateChanged != null)
        {
            StateChanged(IsOn);
        }
    }
    #endregion //methods

    #region Private methods
    void OnPress(bool pressed)
    {
        if (pressed)
        {
            _wasDrag = false;
            _totalDelta = Vector2.zero; //при начале перетаскивания, сбрасываем общий счётчик перемещения
            return;
        }

        // A press and release with no drag leaves the change to OnClick.
        if (!_wasDrag)
        {
            return;
        }

        //Однако, если пользователь отпустил выключатель в процессе перетаскивания,
        //это может быть завершением драга, однако, необходимо следить за величиной перетаскивания
        //нормализация расстояния драга
        float sqrDistance = Mathf.Sqrt(_lastNormalDelta.sqrMagnitude/_toggleSqrDistance);

        // The compared value is the drag length as a fraction of the full travel, since
        // sqrt(a²/b²) = a/b.
        bool toggle = sqrDistance > SLIDE_THRESHOLD;

        // When the drag is too short, passing IsOn still puts the knob back at its endpoint and
        // raises StateChanged with the unchanged state.
        SetState(toggle ? !IsOn : IsOn, true);
    }

    void OnClick()
    {
        SetState(!IsOn, true);
    }

    void OnDrag(Vector2 delta)
    {
        _wasDrag = true;

        // Dividing by the panel scale turns the screen-space delta into the switch's local units.
        _totalDelta += delta / PanelManager.Instance.Scale;

        _lastNormalDelta = CalculateNormalizedDelta();

        Vector3 pos = IsOn ? _onPosition : _offPosition;

        pos.x += _lastNormalDelta.x;
        pos.y += _lastNormalDelta.y;

        float sqrDistance = Mathf.Sqrt(_lastNormalDelta.sqrMagnitude / _toggleSqrDistance);
        bool toggle = sqrDistance > SLIDE_THRESHOLD;

        // Shows the sprites for the state a release would produce; past the threshold, the
        // opposite state's sprites appear.
        OnSprite.gameObject.SetActive(!toggle ? IsOn : !IsOn);
        OnBackground.gameObject.SetActive(!toggle ? IsOn : !IsOn);
        OffSprite.gameObject.SetActive(!toggle ? !IsOn : IsOn);
        OffBackground.gameObject.SetActive(!toggle ? !IsOn : IsOn);

        Button.transform.localPosition = pos;
    }

    /// <summary>
    /// Projects the drag onto the travel direction, but only when it points away from the current
    /// end: toward off while on, toward on while off; otherwise the result is zero. A longer
    /// projection is clamped to the full travel. With travel (100,0) and the switch on, a drag of
    /// (150,20) projects to (150,0) and is clamped to (100,0).
    /// </summary>
    private Vector3 CalculateNormalizedDelta()
    {
        float dot = Vector3.Dot((Vector3)_totalDelta, _normalVector);

        bool isForward = dot > 0.0f;

        Vector3 result = Vector3.zero;
        if (!(isForward ^ IsOn))
        {
            result = Vector3.Project((Vector3)_totalDelta, _normalVector);
        }

        //Выключатель можно подвинуть только до определённого предела
        if (result.sqrMagnitude > _toggleSqrDistance)
        {
            result = _normalVector * (IsOn ? 1 : -1);
        }

        return result;
    }
    #endregion //methods
}
