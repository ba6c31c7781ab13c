using UnityEngine;

/// <summary>
/// Also runs in the editor. It writes to the shared material, so every renderer using that material
/// gets this queue.
/// </summary>
[ExecuteInEditMode]
public class RenderQueueSwitcher : MonoBehaviour {
    public int queue;
    public int order;

	// Use this for initialization
	void Start () {
        GetComponent<Renderer>().sharedMaterial.renderQueue = queue;
        GetComponent<Renderer>().sortingOrder = order;
	}
	
	// Update is called once per frame
	void Update () {
        GetComponent<Renderer>().sharedMaterial.renderQueue = queue;
        GetComponent<Renderer>().sortingOrder = order;
    }
}
