/*
 * Holds a scene-wide singleton that, on Awake, creates a fresh Ui model, passes it to the View
 * root context and caches the camera on the object tagged NGUICamera.
 */
using UnityEngine;

public class Ngui : MonoBehaviour
{
    public static Ngui Instance { get; private set; }
    public static Ui gui { get; protected set; }
    public static Camera Camera { get; private set; }

    public NguiRootContext View;

    protected void Awake()
    {
        Instance = this;
        CreateUi();
        View.SetContext(gui);
        
        GameObject cameraObject = GameObject.FindGameObjectWithTag("NGUICamera");
        if (cameraObject)
        {
            Camera = cameraObject.GetComponent<Camera>();
        }
    }

    protected void CreateUi()
    {
        gui = new Ui();
    }
}
