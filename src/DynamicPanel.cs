/*
 * Base for panels placed under the panel manager's root. Create builds the resource and controls
 * while AllowUpdate is false, hides and resets the panel, then allows updates and runs one Update.
 * Showing and hiding work by moving the panel between x 0 and x -5000, while its clip region
 * follows either the panel rect or the full-screen rect. LockUpdate keeps a nesting counter that
 * defers Update until every lock is released, and the open and close animations share one tweener
 * field.
 */
using System;
using UnityEngine;

public abstract class DynamicPanel : DynamicControl
{
	/// <summary>
	/// Replaced only when Create receives non-null data; a null argument keeps whatever was stored
	/// before.
	/// </summary>
	protected PanelData _data;
	private int _lockCounter;
	protected ControlTweener _tweener;

	protected DynamicPanel(string prefabName = null) : base(prefabName)
	{
		// A null or empty prefab name falls back to "EmptyPanel", loaded from the "Panels" path
		// below.
		if (string.IsNullOrEmpty(prefabName))
		{
			PrefabName = "EmptyPanel";
		}
	}

	public event EmptyHandler Opened;

	protected override string PrefabPath
	{
		get
		{
			return "Panels";
		}
	}

	public int OrderIndex { get; set; }
	public bool IsCleaning { get; set; }
	public bool AllowUpdate { get; set; }
	public bool IsFullScreen { get; set; }

	public override PanelData Data
	{
		get
		{
			return _data;
		}
	}

	public override Point PreferableSize
	{
		get
		{
			return new Point();
		}
	}

	public bool IsUpdateLocked
	{
		get
		{
			return (_lockCounter > 0);
		}
	}

	public bool DontCleanPanel { get; set; }

	public bool Topmost { get; set; }

	public override bool Visible
	{
		get
		{
			return base.Visible;
		}
		set
		{
			// Repositioning happens only on a real change, so setting the same value twice moves
			// nothing.
			if (_visible != value)
			{
				_visible = value;
				UpdatePosition();
			}
		}
	}

	public void Create(PanelData data)
	{
		// AllowUpdate stays false while the resource and controls are built, hidden and reset, and
		// the one Update at the end runs with it set to true.
		AllowUpdate = false;
		IsCleaning = false;

		if (data != null)
		{
			_data = data;
		}

		InitializeResource();
		CreateControls();

		Visible = false;

		IsCreated = true;
		Reset();

		AllowUpdate = true;
		Update();
	}
	
	public override void SetPositionAndRect(int x, int y, int w, int h, bool update = true)
	{
		// Returns early when Instance is missing or destroyed, because Unity's object bool check
		// covers both cases.
		if (!Instance)
		{
			return;
		}

		// Full-screen panels clip to FullRect and the rest to PanelRect; the w and h arguments are
		// not used.
		Rect rect = (IsFullScreen) ? PanelManager.Instance.FullRect : PanelManager.Instance.PanelRect;

		Instance.transform.parent = PanelManager.Instance.PanelsRoot;
		// x comes from the caller, but y always comes from rect.yMin, so the y argument has no
		// effect.
		Instance.transform.localPosition = new Vector3(x, rect.yMin);
		Instance.transform.localScale = Vector3.one;

		this.UIPanel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;


		Point preferableSize = PreferableSize;

		// A zero component is replaced by the rect's size, e.g. a 1024 by 600 rect with preferred
		// size (0, 300) gives a 1024 by 300 clip region.
		if (preferableSize.X == 0)
		{
			preferableSize.X = (int)rect.width;
		}

		if (preferableSize.Y == 0)
		{
			preferableSize.Y = (int)rect.height;
		}

		// The region's centre is offset by half the rect height, not half the preferred height.
		this.UIPanel.baseClipRegion = new Vector4(0, -rect.height / 2, preferableSize.X, preferableSize.Y);
	}
	
	public virtual bool Back()
	{
		return false;
	}

	public override void LockUpdate(bool lockUpdate = true)
	{
		// Locks nest: lock, lock, unlock leaves the counter at 1 and updates still held; Update
		// runs only at the unlock that brings it back to zero.
		_lockCounter += (lockUpdate) ? 1 : -1;

		if (_lockCounter == 0)
		{
			Update();
		}
	}

	public bool IsClearingAnimation
	{
		get
		{
			return _tweener != null && _tweener.State == ControlTweenState.Hidding;
		}
	}

	public virtual void OpenTween(Action<DynamicControl> action = null, bool immidiately = false)
	{
		// The immediate path skips the tween and never calls action; only the done handler runs,
		// at once.
		if (immidiately)
		{
			OpenTweenDoneHandler();

			return;
		}

		_tweener = ControlTweener.Show<PanelTweener>(this, (control) =>
		{
			if (action != null)
			{
				action(control);
			}
			// The done handler runs one frame after the tween finishes and after the caller's
			// action.
			Helper.Wait1Frame(OpenTweenDoneHandler);
		});
	}

	public virtual void CloseTween(Action<DynamicControl> action)
	{
		// Any running tween, opening or closing, is stopped before the hide starts, so two tweens
		// never drive the panel together.
		if (_tweener != null)
		{
			_tweener.Stop();
		}

		_tweener = null;
		_tweener = ControlTweener.Hide<PanelTweener>(this, action);
	}

	protected virtual void OpenTweenDoneHandler()
	{
	}

	protected override void CreateControls()
	{
		_layoutType = LayoutType.Vertical;
		base.CreateControls();
	}

	protected void UpdatePosition()
	{
		// Hidden panels sit at x -5000; the size arguments are zero because SetPositionAndRect
		// sizes from the manager's rects.
		SetPositionAndRect(Visible ? 0 : -5000, 0, 0, 0, true);
	}

	public void FireOpened()
	{
		if (Opened != null)
		{
			Opened();
		}
	}
}
