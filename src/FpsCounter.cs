/*
 * Destroys its own game object immediately when the component starts.
 */
using UnityEngine;

public class FpsCounter : MonoBehaviour
{
    void Start ()
    {
        GameObject.DestroyImmediate(gameObject);
    }
}
