using City.Walkers;
using UnityEngine;

/// <summary>
/// Sits in a building's animation object and drives the marching walkers beneath it; BuildingView
/// switches them with the building's animations.
/// </summary>
public class CityMarchController : MonoBehaviour
{
	public void toggleAnimations(bool isActive)
	{
		foreach (Walker walker in GetComponentsInChildren<Walker>(true))
		{
			walker.ToggleAnimations(isActive);
		}
	}
}
