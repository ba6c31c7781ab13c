using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Opens, stacks and closes every screen of the client. It lives on the scene object that holds
/// the panels (under the NGUI root); Awake makes it the Instance. Panels are laid out in a 768
/// unit wide space whose origin is the top centre of the screen (PanelsRoot). The last panel of
/// the stack is the active one; a full panel hides the panels below it, a dialog leaves them on
/// screen.
/// </summary>
public partial class PanelManager : MonoBehaviour
{
	/// <summary>Width of the panel space in panel units.</summary>
	public const int PanelsWidth = 768;

	/// <summary>Frames a panel waits before it shows a control that opens with it.</summary>
	public static int DefaultControlShowFrameDelay = 2;

	public int UpPanelHeight = 100;
	public int LargeUpPanelHeight = 150;
	public int OutdoorUpPanelHeight = 150;
	// BottomPanel.panelHeight
	public int BottomPanelHeight = 170;

	private readonly List<DynamicPanel> _panels = new List<DynamicPanel>();
	private Transform _panelsRoot;
	private int _screenWidth;
	private int _screenHeight;
	private bool _outdoorFullscreen;

	public static PanelManager Instance { get; private set; }

	public event EmptyHandler FrameUpdate;
	public event EmptyHandler FrameLateUpdate;
	public event EmptyHandler ScreenSizeChanged;
	public event EmptyHandler PanelAllClosed;
	public event ParameterHandler<DynamicControl> PanelOpened;
	public event ParameterHandler<DynamicControl> PanelClosed;
	public event ParameterHandler<bool> PanelWillChange;
	public event Parameter2Handler<bool, bool> OutdoorFullscreenChanged;

	/// <summary>Pixels per panel unit.</summary>
	public float Scale { get; private set; }

	public Transform PanelsRoot
	{
		get { return _panelsRoot; }
	}

	/// <summary>The whole screen, top edge at yMin (0), in panel units.</summary>
	public Rect FullRect
	{
		get { return new Rect(-PanelsWidth / 2f, 0f, PanelsWidth, ScreenHeight); }
	}

	/// <summary>The screen between the upper and the bottom panel, top edge at yMin.</summary>
	public Rect PanelRect
	{
		get
		{
			return new Rect(-PanelsWidth / 2f, -UpPanelHeight, PanelsWidth, ScreenHeight - UpPanelHeight - BottomPanelHeight);
		}
	}

	public bool IsPanelOpening { get; set; }

	public DynamicPanel ActivePanel
	{
		get { return _panels.Count > 0 ? _panels[_panels.Count - 1] : null; }
	}

	public int PanelCount
	{
		get { return _panels.Count; }
	}

	/// <summary>The data of the panel under the active one.</summary>
	public PanelData PreviousData
	{
		get
		{
			var panel = GetPrevPanel();
			return panel != null ? panel.Data : null;
		}
	}

	public bool IsAnyPanelVisible
	{
		get
		{
			for (int i = 0; i < _panels.Count; i++)
			{
				if (_panels[i].Visible) return true;
			}
			return false;
		}
	}

	/// <summary>True while no visible panel but dialogs covers the scene.</summary>
	public bool IsSceneVisible
	{
		get
		{
			for (int i = 0; i < _panels.Count; i++)
			{
				if (_panels[i].Visible && !(_panels[i] is DynamicDialog)) return false;
			}
			return true;
		}
	}

	public bool IsAnyAllianceCityPanelVisible
	{
		get
		{
			for (int i = 0; i < _panels.Count; i++)
			{
				var panel = _panels[i];
				if (panel.Visible && panel.Data != null && panel.Data.IsAllianceCityPanel) return true;
			}
			return false;
		}
	}

	private float ScreenHeight
	{
		get { return Screen.height / Scale; }
	}

	#region MonoBehaviour

	protected virtual void Awake()
	{
		Instance = this;
		var root = new GameObject("PanelsRoot");
		root.layer = gameObject.layer;
		_panelsRoot = root.transform;
		_panelsRoot.parent = transform;
		_panelsRoot.localScale = Vector3.one;
		UpdateScreenSize();
	}

	protected virtual void Update()
	{
		if (_screenWidth != Screen.width || _screenHeight != Screen.height)
		{
			UpdateScreenSize();
			for (int i = 0; i < _panels.Count; i++)
			{
				_panels[i].Update();
			}
			if (ScreenSizeChanged != null) ScreenSizeChanged();
		}
		if (FrameUpdate != null) FrameUpdate();
	}

	protected virtual void LateUpdate()
	{
		if (FrameLateUpdate != null) FrameLateUpdate();
	}

	protected virtual void OnDestroy()
	{
		if (Instance == this) Instance = null;
	}

	private void UpdateScreenSize()
	{
		_screenWidth = Screen.width;
		_screenHeight = Screen.height;
		Scale = _screenWidth > 0 ? _screenWidth / (float)PanelsWidth : 1f;
		// The root sits at the top centre of the screen, the manager's object at its centre.
		_panelsRoot.localPosition = new Vector3(0f, Mathf.Round(ScreenHeight / 2f), 0f);
	}

	#endregion

	#region Stack

	/// <summary>
	/// Creates the screen of the given type (its Veltelix override when there is one), hands it
	/// the data and shows it on top of the stack. A non-negative delay opens it that many seconds
	/// later.
	/// </summary>
	public DynamicPanel OpenPanel(Type type, PanelData data = null, float delay = -1f)
	{
		if (delay > 0f)
		{
			StartCoroutine(OpenPanelLater(type, data, delay));
			return null;
		}
		var panel = CreatePanel(type);
		if (panel == null) return null;
		ShowPanel(panel, data ?? new PanelData());
		return panel;
	}

	private IEnumerator OpenPanelLater(Type type, PanelData data, float delay)
	{
		yield return new WaitForSeconds(delay);
		OpenPanel(type, data);
	}

	private static DynamicPanel CreatePanel(Type type)
	{
		if (type == null || !typeof(DynamicPanel).IsAssignableFrom(type))
		{
			CoreBase.LogError("PanelManager: {0} is not a panel", type);
			return null;
		}
		// A screen named through typeof(...) takes its Veltelix override as IoCSetup resolves it.
		var resolve = typeof(IoCSetup).GetMethod("ResolveType").MakeGenericMethod(type);
		var resolved = (Type)resolve.Invoke(null, null) ?? type;
		if (resolved.IsAbstract)
		{
			CoreBase.LogError("PanelManager: {0} has no implementation", resolved);
			return null;
		}
		// A panel whose only constructor takes optional parameters is built with their defaults.
		var ctor = resolved.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
			?? Array.Find(resolved.GetConstructors(), c => Array.TrueForAll(c.GetParameters(), p => p.IsOptional));
		return (DynamicPanel)ctor.Invoke(Array.ConvertAll(ctor.GetParameters(), p => p.DefaultValue));
	}

	private void ShowPanel(DynamicPanel panel, PanelData data)
	{
		var willSceneBeVisible = IsSceneVisible && panel is DynamicDialog;
		if (PanelWillChange != null) PanelWillChange(willSceneBeVisible);

		IsPanelOpening = true;
		if (data.Topmost.HasValue) panel.Topmost = data.Topmost.Value;

		var covered = new List<DynamicPanel>(_panels);
		_panels.Add(panel);
		panel.OrderIndex = _panels.Count - 1;

		panel.Create(data);
		// A panel that closed itself while it was being created (RemovePanel found it not yet
		// created) is cleaned now, and covers nothing.
		if (!_panels.Contains(panel))
		{
			panel.Clean();
			return;
		}
		panel.Visible = true;
		panel.Update();

		// A full panel hides the panels under it, and those that may be rebuilt free their
		// controls until they come back on top.
		if (!(panel is DynamicDialog))
		{
			foreach (var below in covered)
			{
				if (!below.Visible) continue;
				below.Visible = false;
				if (!below.DontCleanPanel && below.IsCreated)
				{
					below.IsCleaning = true;
					below.Clean();
				}
			}
		}

		panel.OpenTween(OpenTweenDone);
		panel.FireOpened();
		// Told a frame later: those who open a panel listen for it after the call (the tutorial's steps).
		Helper.Wait1Frame(() => { if (PanelOpened != null) PanelOpened(panel); });
	}

	private void OpenTweenDone(DynamicControl control)
	{
		IsPanelOpening = false;
	}

	/// <summary>
	/// Takes the panel off the stack, plays its close animation and cleans it; the panels it
	/// covered come back on screen.
	/// </summary>
	private void RemovePanel(DynamicPanel panel, bool restoreBelow)
	{
		var index = _panels.IndexOf(panel);
		if (index < 0) return;

		var willSceneBeVisible = true;
		for (int i = 0; i < _panels.Count; i++)
		{
			if (i != index && !(_panels[i] is DynamicDialog) && (restoreBelow || i > index)) willSceneBeVisible = false;
		}
		if (PanelWillChange != null) PanelWillChange(willSceneBeVisible);

		_panels.RemoveAt(index);
		for (int i = 0; i < _panels.Count; i++)
		{
			_panels[i].OrderIndex = i;
		}

		// A panel cleaned while it was covered has nothing left to animate or clean.
		var created = panel.IsCreated;
		panel.IsCleaning = true;
		if (created)
		{
			panel.CloseTween(control =>
			{
				panel.Clean();
				if (panel.Data != null) panel.Data.Clean();
			});
		}
		else if (panel.Data != null)
		{
			panel.Data.Clean();
		}
		IsPanelOpening = false;

		if (restoreBelow) RestoreTopPanels();

		if (PanelClosed != null) PanelClosed(panel);
		if (_panels.Count == 0 && PanelAllClosed != null) PanelAllClosed();
	}

	/// <summary>Shows the top panel and, under dialogs, the panels down to the first full one.</summary>
	private void RestoreTopPanels()
	{
		for (int i = _panels.Count - 1; i >= 0; i--)
		{
			var panel = _panels[i];
			if (!panel.IsCreated) panel.Create(null);
			panel.Visible = true;
			panel.Update();
			if (!(panel is DynamicDialog)) break;
		}
	}

	public T GetPanel<T>() where T : DynamicPanel
	{
		for (int i = _panels.Count - 1; i >= 0; i--)
		{
			var panel = _panels[i] as T;
			if (panel != null) return panel;
		}
		return null;
	}

	public DynamicPanel GetPrevPanel()
	{
		return _panels.Count > 1 ? _panels[_panels.Count - 2] : null;
	}

	/// <summary>The panel right under the given one in the stack.</summary>
	public DynamicPanel GetPrevSiblingPanel(DynamicPanel panel)
	{
		var index = _panels.IndexOf(panel);
		return index > 0 ? _panels[index - 1] : null;
	}

	public int GetPanelsCount()
	{
		return _panels.Count;
	}

	public void OutdoorFullscreen(bool fullscreen, bool forced)
	{
		_outdoorFullscreen = fullscreen;
		if (OutdoorFullscreenChanged != null) OutdoorFullscreenChanged(_outdoorFullscreen, forced);
	}

	/// <summary>
	/// Steps back: the active panel handles it itself when its Back returns true, otherwise it
	/// closes.
	/// </summary>
	public static void Back()
	{
		if (Instance == null) return;
		var panel = Instance.ActivePanel;
		if (panel == null) return;
		if (panel.IsCleaning && !panel.IsCreated) return;
		if (panel.Back()) return;
		Instance.RemovePanel(panel, true);
	}

	/// <summary>Back one frame later, for a panel that finds on opening that it has nothing to show.</summary>
	public static void DelayedBack()
	{
		Helper.Wait1Frame(Back);
	}


	/// <summary>Closes the panel: it is marked closing, so its Back lets it go.</summary>
	public static void Close(DynamicPanel panel)
	{
		if (Instance == null || panel == null) return;
		if (panel.Data != null) panel.Data.IsClose = true;
		if (panel.Back()) return;
		Instance.RemovePanel(panel, true);
	}

	public static void CloseAll()
	{
		if (Instance == null) return;
		var panels = Instance._panels;
		while (panels.Count > 0)
		{
			var panel = panels[panels.Count - 1];
			if (panel.Data != null) panel.Data.IsClose = true;
			Instance.RemovePanel(panel, false);
		}
	}


	private static void Open<T>(PanelData data = null) where T : DynamicPanel
	{
		Instance.OpenPanel(typeof(T), data);
	}

	private static PanelData CityData(int cityId)
	{
		var data = new PanelData();
		data.CityId = cityId;
		return data;
	}

	#endregion

}
