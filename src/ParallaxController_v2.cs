/*
 * Moves this parallax layer each frame to the camera's offset from the city view's left and top
 * edges times Scale, finding a CityView_v2 in Start when none is assigned.
 */
using UnityEngine;

public class ParallaxController_v2 : MonoBehaviour {

    public float Scale;

    [HideInInspector]
    public ICityView ic;

    void Start() {
        if (ic == null) {
            ic = FindObjectOfType<CityView_v2>();
        }
    }
    void Update() {
        Vector3 pos = ic.CurrentCameraPosition;

        this.gameObject.transform.position = new Vector3((pos.x - ic.GetLeftPosition()) * Scale,
                                                          (pos.y - ic.GetTopPosition()) * Scale, 0);
    }

}
