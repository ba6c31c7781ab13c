/*
 * Wraps a rig transform and its child camera so other code can move, tilt, roll and zoom the
 * camera through one shared instance. The rig's own transform carries position and pitch, while
 * roll and distance go on TargetCamera's local transform, so the two combine. Instance falls back
 * to a scene search if Awake has not yet set it.
 */
using UnityEngine;

public class CameraHelper : MonoBehaviour
{
    private static CameraHelper _instance = null;
    public Camera TargetCamera;

    public static CameraHelper Instance
    {
        get
        {
            // The lazy lookup serves callers that run before this component's Awake; it returns
            // null when no CameraHelper exists, which CameraFloatEffect.OnDisable checks for.
            if ( _instance == null ) {
                _instance = FindObjectOfType<CameraHelper>() as CameraHelper;
            }
            return _instance;
        }
    }
  
    private void Awake()
    {
        _instance = this;   
    }

    public Vector3 position
    {
        get { return this.transform.position; }
        set { this.transform.position = value; }
    }

    public Vector3 localEulerAngles
    {
        get { return this.transform.localEulerAngles; }
        set { this.transform.localEulerAngles = value; }
    }

    public float CameraDistance
    {
        get
        {
            // Distance is the camera's local z negated, so a camera at z = -3 reports 3.
            return -TargetCamera.transform.localPosition.z;
        }
        set
        {
            Vector3 cameraPos = TargetCamera.transform.localPosition;
            cameraPos.z = -value;
            TargetCamera.transform.localPosition = cameraPos;
        }
    }

    public void SetOrthographic( bool p )
    {
        TargetCamera.orthographic = p;
        TargetCamera.transparencySortMode = TransparencySortMode.Orthographic;

        if ( p ) {
            // Orthographic mode gets a wide clip range from -2000 to 4000, while perspective mode
            // uses 0.2 to 4.4, so perspective content must sit within that depth.
            TargetCamera.nearClipPlane = -2000;
            TargetCamera.farClipPlane = 4000;
        } else {
            TargetCamera.nearClipPlane = 0.2f;
            TargetCamera.farClipPlane = 4.4f;
        }
    }

    public void SetFieldOfView( float FieldOfView )
    {
        TargetCamera.fieldOfView = FieldOfView;
    }

    public void SetAngle( float CameraAngle )
    {
        // Sets pitch only and resets the rig's y and z rotation to 0.
        this.transform.localEulerAngles = new Vector3( -CameraAngle, 0, 0 );
    }

    public void SetPosition( Vector2 position )
    {
        // The Vector2 converts with z = 0, so this also places the rig on the z = 0 plane.
        this.transform.position = position;
    }

    public float OrthographicSize
    {
        get { return TargetCamera.orthographicSize; }
        set { TargetCamera.orthographicSize = value; }
    }

    internal void SetRotation( float rotation )
    {
        // Roll is applied to the camera, not the rig, and it clears any local x and y rotation the
        // camera had.
        TargetCamera.transform.localEulerAngles = new Vector3( 0, 0, rotation );
    }
}
