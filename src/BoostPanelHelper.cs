/*
 * Unity component with one method that opens the boost panel.
 */
using UnityEngine;

public class BoostPanelHelper : MonoBehaviour {
	public void OpenBoostPanel() {
		PanelManager.OpenBoostPanel();
	}
}
