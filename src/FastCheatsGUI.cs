/*
 * Destroys its own GameObject, with all of its components, immediately in Start.
 */
using UnityEngine;
using Braredex.Vikings.Server.API;

public class FastCheatsGUI : MonoBehaviour
{
    void Start ()
	{
	    DestroyImmediate(gameObject);
	}
}
