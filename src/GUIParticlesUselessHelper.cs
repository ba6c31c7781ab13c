/*
 * Sets its local scale to the inverse of the root's scale multiplied by
 * PanelManager.Instance.Scale, moves it to world y -1 with local x zeroed, and logs both
 * positions.
 */
using UnityEngine;

public class GUIParticlesUselessHelper : MonoBehaviour {

    void Start()
    {
        var parentScale = transform.root.localScale;
        parentScale *= PanelManager.Instance.Scale;
        // For example, a root scale of 2 with a panel Scale of 0.5 gives a parent scale of 1, so
        // the local scale stays 1.
        transform.localScale = new Vector3(1.0f / parentScale.x, 1.0f / parentScale.y, 1.0f / parentScale.z);
        transform.position = new Vector3(0, -1, 0);
        var newPosition = transform.localPosition;
        newPosition.x = 0;
        transform.localPosition = newPosition;

        CoreBase.Log(string.Format("{0}{1}", "GUIParticlesUselessHelper new position global:", transform.position + " local: " + transform.localPosition));
    }
}
