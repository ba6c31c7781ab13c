using UnityEngine;

public class TutorialViewportResizer : MonoBehaviour
{
	private Camera camera;
	
	// Use this for initialization
	void Start () {
	    camera = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
        // Height is the screen's width-to-height ratio times 1024/768, recomputed every frame.
        camera.rect = new Rect(0,0,1,1024.0f / Screen.height * Screen.width / 768.0f);
	    
	}
}
