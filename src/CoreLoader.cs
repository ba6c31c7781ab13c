/*
 * Bootstraps the shared scene. On wake it hides the object tagged GuiHelpCamera; on start, unless
 * an object tagged Core already exists, a coroutine loads the Main scene additively.
 */
using System.Collections;
using UnityEngine;
using Braredex.Vikings.Server.API;

public class CoreLoader : MonoBehaviour
{
    void Awake()
    {
        var cameraObject = GameObject.FindGameObjectWithTag("GuiHelpCamera");
        if (cameraObject)
            cameraObject.SetActive(false);
    }

	// Use this for initialization
	void Start()
    {

        var core = GameObject.FindGameObjectWithTag("Core");

        if (core)
            return;

        StartCoroutine(LoadCoreScene());
    }

    IEnumerator LoadCoreScene()
    {
        // The load starts one frame after Start rather than inside it.
        yield return null;
        Application.LoadLevelAdditiveAsync("Main");
    }
}
