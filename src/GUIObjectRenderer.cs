/*
 * Keeps one scene instance as a static handle and shows only the listed objects whose
 * GUIObjectType matches the requested one, hiding the rest. Awake stores the instance and its
 * child camera, then hides everything. ShowObject records the active type, toggles each entry and
 * turns the camera on only if some entry matched. Hide goes back to None.
 */
using UnityEngine;

public class GUIObjectRenderer : MonoBehaviour
{
	private static				GUIObjectRenderer _instance = null;
	private static				Camera _camera;
	private static				GUIObjectType _activeType = GUIObjectType.None;

	[SerializeField]
	private						GUIObject[] _objects = null;

	public static GUIObjectType	ActiveType { get { return _activeType; } }

	public static void ShowObject(GUIObjectType type)
	{
		// Before any instance has woken, or with no list, the call does nothing and the active
		// type stays as it was.
		if (!_instance || _instance._objects == null)
			return;

		_activeType = type;

		var camera = false;

		for (var i = 0; i < _instance._objects.Length; ++i)
		{
			var go = _instance._objects[i];

			if (!go.Object)
				continue;

			// Entries without an object are skipped entirely, so they neither get toggled nor keep
			// the camera on.
			camera |= go.Type == _activeType;
			go.Object.SetActive(go.Type == _activeType);
		}

		if (_camera)
			_camera.gameObject.SetActive(camera);
	}

	public static void Hide(GUIObjectType type = GUIObjectType.None)
	{
		// Given a specific type, this hides only while that type is still active, so a Hide for a
		// panel that was already replaced leaves the newer one shown.
		if (type != GUIObjectType.None && type != _activeType)
			return;

		ShowObject(GUIObjectType.None);
	}

	void Awake()
	{
		_instance = this;

		_camera = this.GetComponentInChildren<Camera>();

		Hide();
	}


	#region Structs

	[System.Serializable]
	public struct GUIObject
	{
		public GUIObjectType	Type;
		public GameObject		Object;
	}

	#endregion
}
