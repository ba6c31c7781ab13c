/*
 * Abstract holder of the current GUI location, which starts as City, with an NGUI initialisation
 * coroutine and a LocationChanged callback. Subclasses decide how ChangeLocation switches
 * locations.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class GuiManager : MonoBehaviour
{
    protected GUILocationType _GUILocation = GUILocationType.City;

    
    
    /// <summary>
	/// Текущий GUI
	/// </summary>
    public GUILocationType CurrentLocation
	{
		get
		{
			return _GUILocation;
		}
	}

    /// <summary>
	/// выбор текущего GUI
	/// </summary>
    public GUILocationType GuiLocation
	{
        get
		{
            return _GUILocation;
        }

        set
		{
            _GUILocation = value;
        }
    }

	public Action LocationChanged;

    public IEnumerator InitNGui()
    {
		// Running Ngui.gui.Init as a nested coroutine lets a caller yield on InitNGui until that
		// initialisation finishes.
		Coroutine coroutine = StartCoroutine(Ngui.gui.Init());

		yield return coroutine;
    }

    protected virtual void Start()
    {
        GuiLocation = GUILocationType.City;
    }

    public abstract void ChangeLocation(GUILocationType location);
}
