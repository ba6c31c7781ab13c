/*
 * Turns touch (and, in UpdateDesktop, mouse) input over the map into scroll, zoom, click and drag
 * start/end events for subscribers, and keeps a static hovered-object selection. Each frame Update
 * runs the touch path. That path stops early while a panel is open or the UI camera reports a
 * hovered widget; otherwise it handles one-finger drag or tap and two-finger pinch with pan. Drag
 * steps store a world-space momentum on the z=0 plane and open a one-second window, which
 * AutoScroll then spends as inertial scrolling. Frame rate, animation sampling and particle
 * effects switch between dynamic and static settings as drags begin and finish.
 */
using UnityEngine;
using System.Linq;

public class InputController_v2 : MonoBehaviour {

	/// <summary>
	/// delta is the movement in world space on the z=0 plane; pixelDelta is the screen-space
	/// movement, and it is zero for inertial and pinch scrolls.
	/// </summary>
	public delegate void ScrollEventDelegate(Vector3 delta, Vector3 pixelDelta);
	public delegate void ClickEventDelegate(Vector3 position);

	/// <summary>
	/// The mouse wheel passes the negated wheel axis; a pinch passes previous finger distance
	/// divided by current distance, so spreading the fingers gives values below 1.
	/// </summary>
	public delegate void ZoomEventDelegate(float delta);
	public delegate void DragEventDelegate();

	public event ScrollEventDelegate ScrollEvent;
	public event ClickEventDelegate ClickEvent;
	public event ZoomEventDelegate ZoomEvent;
	public event DragEventDelegate DragStartEvent;
	public event DragEventDelegate DragEndEvent;

    public float DesktopZoomSpeed = 100.0f;

    public float ScrollMoment = 1.0f;
    /// <summary>
    /// World-space velocity per second: the last drag step's plane delta divided by that frame's
    /// deltaTime. AutoScroll multiplies it back by deltaTime.
    /// </summary>
    private Vector3 _momentum = Vector3.zero;
    public float MaxMomentSpeed = 30.0f;
    
	private static InteractiveMapObject _hoveredObject = null;
	/// <summary>
	/// Setting the same object does nothing. Otherwise the old object gets OnHover(false) before
	/// the new one gets OnHover(true), and null just clears the hover.
	/// </summary>
	public static InteractiveMapObject HoveredObject {
		get {
			return _hoveredObject;
		}
		set {
			if (value == HoveredObject) {
				return;
			}
			
			if (HoveredObject != null) {
				HoveredObject.OnHover(false);
			}
			
			_hoveredObject = value;
			
			if (HoveredObject != null) {
				HoveredObject.OnHover(true);
			}
		}
	}
	
	/// <summary>
	/// Pixel distance a press must travel before it counts as a drag rather than a tap; on a
	/// 1920x1080 screen it is 1080 * 0.014 = 15.12.
	/// </summary>
	private float _clickDelta;
	/// <summary>
	/// True from the first drag step until inertia ends or a new press begins, while _mapDragging
	/// is only true while a finger or button is actually dragging.
	/// </summary>
	private bool _mapDragged = false;
	private Vector3 _previousMousePosition = Vector3.zero;
	/// <summary>
	/// Set when a touch begins while an earlier drag's inertia is still running, so the tap that
	/// stops the scroll does not also raise ClickEvent.
	/// </summary>
	private bool _ignoreNextClick;
	private Rect _touchArea;
	
	// used when zooming
	private bool _zoomed = false;
	private Vector2 _startTouchPosition = Vector2.zero;
	private Vector2 _previousTouchPosition = Vector2.zero;
	private Vector3 _previousMultitouchCenter = Vector3.zero;
	private bool _previousMagnitudeSet = false;
	private float _previousMagnitude = 0;
	
	/// <summary>
	/// Screen points are raycast onto this z=0 plane to turn them into world positions.
	/// </summary>
	private Plane plane = new Plane(Vector3.forward, 0);

    private float autoScrollEndTime, autoScrollStartTime;
    
    void Awake() {
		_clickDelta = Mathf.Min(Screen.width, Mathf.Min(Screen.height)) * 0.014f;
		_touchArea = new Rect(0.01f, 0.01f, Screen.width - 0.01f, Screen.height - 0.01f);
	}
	
	void Update() {
		UpdateMobile();
	}
	
	private void UpdateDesktop() {
		// With a panel open, the drag state is reset and the hover is cleared, so the map ignores
		// input under dialogs.
		if (PanelManager.Instance == null || PanelManager.Instance.PanelCount > 0) {
			_mapDragging = false;
			_mapDragged = false;
			_previousMousePosition = Input.mousePosition;
			
			HoveredObject = null;
			return;
		}
		
		// Over a UI widget, keeping the previous position current stops a later drag from jumping
		// by the distance moved over the widget; inertia still runs.
		if (!_mapDragging && UICamera.hoveredObject != null) {
			if (Input.GetMouseButton(0)) {
				_mapDragged = false;
				_previousMousePosition = Input.mousePosition;
			}
			HoveredObject = null;

            AutoScroll();
			return;
		}
		
		if (Input.GetMouseButtonDown(0)) {
			if (_mapDragged && DragEndEvent != null) {
				DragEndEvent();
			}
			
			_previousMousePosition = Input.mousePosition; // fix weird behaviour with zoom, when we move mouse with lmb pressed
			
			_mapDragged = false;
			Application.targetFrameRate = CoreBase.Params.CityMapDynamicFramerate;
		}
		
		if (Input.GetMouseButton(0)) {
			
			// if map was not drag and we reached drag treshold
			// OR map already was dragged, then drag
			Vector3 delta = (Input.mousePosition - _previousMousePosition);

			// Once the threshold is passed, _mapDragged keeps every later frame of the press
			// scrolling, even for tiny moves.
			if (_mapDragged || (!_mapDragged && delta.magnitude > _clickDelta)) {
                if (CoreBase.Params.FreezeAnimationOnScroll) {
                    AnimationHelper.AllowSampling = false;
				}
				
				if (CoreBase.Params.FreezeOffectsOnScroll) {
                    ParticleSystemHelper.Toggle(false);
				}
				
				if (!_mapDragging && DragStartEvent != null) {
					DragStartEvent();
				}
				_mapDragging = true;
				
				// this is for setting some valid _previousMousePosition when we start draggin it
				if (!_mapDragged) {
					_previousMousePosition = Input.mousePosition;
				}
				
				_mapDragged = true;

                _momentum = GetPlaneDelta(_previousMousePosition, Input.mousePosition);
                autoScrollStartTime = Time.time;
                autoScrollEndTime = Time.time + 1.0f;
                
                if (ScrollEvent != null) {
					ScrollEvent(_momentum, delta);
				}
				
                // Converted to a per-second velocity only after ScrollEvent has received the
                // per-frame delta.
                _momentum /= Time.deltaTime;
				_previousMousePosition = Input.mousePosition;
			}
		}
		
		if (Input.GetMouseButtonUp(0)) {
			// A release without a drag is a tap: static settings are restored here, because
			// AutoScroll returns at once when nothing was dragged.
			if (!_mapDragged) {
				Application.targetFrameRate = CoreBase.Params.CityMapStaticFramerate;
				
				if (CoreBase.Params.FreezeAnimationOnScroll) {
					AnimationHelper.AllowSampling = true;
				}
				
				if (CoreBase.Params.FreezeOffectsOnScroll) {
					ParticleSystemHelper.Toggle(true);
				}
				
				// this is tap
				if (_touchArea.Contains(Input.mousePosition) && ClickEvent != null) {
					ClickEvent(Input.mousePosition);
				}
            } else {
				_mapDragging = false;
			}
		}
		
		// this is desktop version, mouse wheel control
		var delta2 = -Input.GetAxis("Mouse ScrollWheel");
		if (!Mathf.Approximately(delta2, 0)) {
			if (ZoomEvent != null) {
				ZoomEvent(delta2);
			}
		}

        if (!Input.GetMouseButton(0)) {
            AutoScroll();
		}
	}

    /// <summary>
    /// Spends the momentum left by the last drag step. In City and Kingdoms views the speed is
    /// capped at 15000 and scaled by 1 - t^(1/3), where t is the seconds since that step: at t =
    /// 0.125 the factor is 0.5, and at t = 1 it is 0. Other views fade linearly over the window and
    /// stop with DragEndEvent once the speed is 1 or less. When the window runs out, or when
    /// nothing listens to ScrollEvent, the drag state and static settings are restored.
    /// </summary>
    private void AutoScroll()
    {
		if (!_mapDragged) {
			return;
		}
			
		if (autoScrollEndTime > Time.time) {
			if (ScrollEvent != null) {
				if (ViewSwitcher.Instance.CurrentViewType == GUILocationType.City ||
					ViewSwitcher.Instance.CurrentViewType == GUILocationType.Kingdoms) {
					float mag = _momentum.magnitude;
					Vector3 limitedMom = mag < 15000f ? _momentum : _momentum * (15000f / mag);
					ScrollEvent((limitedMom - limitedMom * Mathf.Pow(Time.time - autoScrollStartTime,1.0f/3.0f))*Time.deltaTime, Vector3.zero);
				} else {
					if (_momentum.magnitude > 1f) {
						ScrollEvent(_momentum * ((autoScrollEndTime - Time.time) / (autoScrollEndTime - autoScrollStartTime)) * Time.deltaTime, Vector3.zero);
					} else {
						if (DragEndEvent != null) {
							DragEndEvent();
						}
						_mapDragged = false;
					}
				}
			} else {
				_mapDragged = false;
				Application.targetFrameRate = CoreBase.Params.CityMapStaticFramerate;
				
				if (CoreBase.Params.FreezeAnimationOnScroll) {
					AnimationHelper.AllowSampling = true;
				}
				
				if (CoreBase.Params.FreezeOffectsOnScroll) {
					ParticleSystemHelper.Toggle(true);
				}
			}
		} else {
			if (_mapDragged && DragEndEvent != null) {
				DragEndEvent();
			}
			_mapDragged = false;
			Application.targetFrameRate = CoreBase.Params.CityMapStaticFramerate;
			
			if (CoreBase.Params.FreezeAnimationOnScroll) {
				AnimationHelper.AllowSampling = true;
			}
			
			if (CoreBase.Params.FreezeOffectsOnScroll) {
				ParticleSystemHelper.Toggle(true);
			}
		}
		
    }

    private bool _multiTouch = false;
    private bool _mapDragging = false;
	
	private void UpdateMobile() {
		// mobile version
		if (PanelManager.Instance == null || PanelManager.Instance.PanelCount > 0) {
			_mapDragging = false;
			_mapDragged = false;
			_previousMousePosition = Input.mousePosition;
			
			HoveredObject = null;
			return;
		}
		
		if (!_mapDragging && UICamera.hoveredObject != null) {
			if (Input.touchCount == 1) {
				// Ending the inertia window now makes AutoScroll take its expiry branch. That
				// stops the scroll, raises DragEndEvent and restores the static settings.
				autoScrollEndTime = Time.time;
				_previousTouchPosition = _previousMousePosition = Input.GetTouch(0).position;
			}
			AutoScroll();
		    // Clears the pinch baseline so the next two-finger frame does not zoom from a stale
		    // distance.
		    _previousMagnitudeSet = false;
			return;
		}
		
		
		#region new code
		// Stays true from any frame with two or more touches until every finger lifts, so the last
		// finger's Ended is not taken as a tap.
		if (Input.touchCount > 1) {
			_multiTouch = true;
		}
		
		if (Input.touchCount == 0) {
			_multiTouch = false;
		}
		
		if (Input.touchCount == 1) {
			Touch touch = Input.GetTouch(0);
			
			switch (touch.phase) {
			case TouchPhase.Began:
				if (_mapDragged && DragEndEvent != null) {
					DragEndEvent();
				}
				
				_startTouchPosition = touch.position;
				_previousTouchPosition = touch.position;
				
				// A press that stops a running inertial scroll will not produce a click when it is
				// released.
				_ignoreNextClick = _mapDragged;
				_mapDragged = false;
                
				Application.targetFrameRate = CoreBase.Params.CityMapDynamicFramerate;
				break;
			case TouchPhase.Moved:
				// Measured from where the touch began rather than from the last frame, so slow
				// movement still adds up to the drag threshold.
				Vector2 delta = touch.position - _startTouchPosition;
				
				// After a pinch, _zoomed stays set until all fingers lift, so a finger left on the
				// screen does not drag the map.
				if (!_zoomed) {
					if (_mapDragged || delta.magnitude > _clickDelta) {
						if (!_mapDragged) {
							if (CoreBase.Params.FreezeAnimationOnScroll) {
								AnimationHelper.AllowSampling = false;
							}
							
							if (CoreBase.Params.FreezeOffectsOnScroll) {
								ParticleSystemHelper.Toggle(false);
							}
							
							if (!_mapDragging && DragStartEvent != null) {
								DragStartEvent();
							}
							_mapDragging = true;
							
							// The first scroll step starts at the point where the threshold was
							// crossed, so the map does not jump by the distance already travelled.
							_previousTouchPosition = touch.position;
						}

						_momentum = GetPlaneDelta(_previousTouchPosition, touch.position);
						
						if (ScrollEvent != null) {
							ScrollEvent(_momentum, touch.position - _previousTouchPosition);
						}
					    // Each drag step renews the one-second inertia window.
					    autoScrollStartTime = Time.time;
                        autoScrollEndTime = Time.time + 1.0f;

						_previousTouchPosition = touch.position;
					    
                        _momentum /= Time.deltaTime;
					    _mapDragged = true;
					}
				}
			    break;
			case TouchPhase.Ended:
			    // After a drag, the dynamic settings stay in place for AutoScroll to restore when
			    // inertia ends; only the multi-touch case without drag or zoom restores animation
			    // and effects here.
			    if (_mapDragged || _zoomed || _multiTouch) {
					if (_zoomed) {
						Application.targetFrameRate = CoreBase.Params.CityMapStaticFramerate;
					}
					
					if (!_mapDragged && !_zoomed) {
						if (CoreBase.Params.FreezeAnimationOnScroll) {
							AnimationHelper.AllowSampling = true;
						}
						
						if (CoreBase.Params.FreezeOffectsOnScroll) {
							ParticleSystemHelper.Toggle(true);
						}
					}
					_mapDragging = false;
				} else {
					Application.targetFrameRate = CoreBase.Params.CityMapStaticFramerate;
					
					if (CoreBase.Params.FreezeAnimationOnScroll) {
						AnimationHelper.AllowSampling = true;
					}
					
					if (CoreBase.Params.FreezeOffectsOnScroll) {
						ParticleSystemHelper.Toggle(true);
					}

					if (!_ignoreNextClick && _touchArea.Contains(touch.position) && ClickEvent != null) {
						ClickEvent(touch.position);
					}
					
					_ignoreNextClick = false;
				}

                break;
			}
		}
		
		// Zoom uses the ratio of finger distances: going from 200 to 250 pixels gives
		// ZoomEvent(0.8). Pan uses the frame-to-frame shift of the midpoint projected on the
		// plane.
		if (Input.touchCount == 2) {
			Touch touch1 = Input.GetTouch(0);
			Touch touch2 = Input.GetTouch(1);
			float delta = (touch2.position - touch1.position).magnitude;
			
			Vector3 multitouchCenterPlanePos = Vector3.zero;
			if (_previousMagnitudeSet) {
				if (ZoomEvent != null) {
					ZoomEvent(_previousMagnitude / delta);
				}
				
				multitouchCenterPlanePos = GetPlanePosition((touch1.position + touch2.position) / 2f);
				
				if (ScrollEvent != null) {
					ScrollEvent(multitouchCenterPlanePos - _previousMultitouchCenter, Vector3.zero);
				}
				
				multitouchCenterPlanePos = GetPlanePosition((touch1.position + touch2.position) / 2f);
			} else {
				multitouchCenterPlanePos = GetPlanePosition((touch1.position + touch2.position) / 2f);
			}
			_previousMultitouchCenter = multitouchCenterPlanePos;
			
			_previousMagnitude = delta;
			_previousMagnitudeSet = true;
			_zoomed = true;

		    // Lifting either finger of a pinch raises DragEndEvent.
		    if (touch1.phase == TouchPhase.Ended || touch2.phase == TouchPhase.Ended) {
				if (DragEndEvent != null) {
					DragEndEvent();
				}
			}
		} else {
			_previousMagnitudeSet = false;
		}
		
		// Once every finger is up, the pinch flag is cleared and any drag momentum plays out as
		// inertia.
		if (Input.touchCount == 0) {
			_zoomed = false;
            AutoScroll();
		}
		
		#endregion
	}
	
	/// <summary>
	/// Returns Vector3.zero when the camera ray is parallel to the plane or would meet it behind
	/// the camera.
	/// </summary>
	private Vector3 GetPlanePosition(Vector3 pos) {
	    var ray = Camera.main.ScreenPointToRay(pos);
	    float enter = 0.0f;
	    if (plane.Raycast(ray, out enter))
	    {
	        return ray.GetPoint(enter);
	    }
	    return Vector3.zero;
	}
	
	/// <summary>
	/// World-space movement on the plane between two screen points.
	/// </summary>
	private Vector3 GetPlaneDelta(Vector3 pos1, Vector3 pos2) {
	    return GetPlanePosition(pos2) - GetPlanePosition(pos1);
	}
}
