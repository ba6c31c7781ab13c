/*
 * Base for map views: holds the Active flag, the cloud preference and the activation switch.
 */
using UnityEngine;
using System.Collections;

abstract public class MapView : MonoBehaviour 
{
	public bool Active
	{
		get;
		protected set;
	}

	public virtual bool HideClouds
	{
		get { return true; }
	}

	public virtual void Init()
	{
		Active = false;
	}

	public virtual IEnumerator ChangeActiveState(bool activate)
	{
		Active = activate;
		yield break;
	}
}
