/*
 * Spins its transform every frame about the chosen local axis, or about all three at once.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
    public RotationAxis axis;       
    /// <summary>
    /// The rate is in degrees per second, because it is scaled by Time.deltaTime before
    /// Transform.Rotate.
    /// </summary>
    public float speedRot = 0.3f;   

    private void Update()
    {
        var speed = Time.deltaTime * speedRot;
        switch (axis)
        {
            case RotationAxis.All:
            // Any value outside the listed axes falls back to rotating about all three.
            default:
                transform.Rotate(new Vector3(speed, speed, speed));
                break;
            case RotationAxis.X:
                transform.Rotate(new Vector3(speed, 0, 0));
                break;
            case RotationAxis.Y:
                transform.Rotate(new Vector3(0, speed, 0));
                break;
            case RotationAxis.Z:
                transform.Rotate(new Vector3(0, 0, speed));
                break;
        }                    
    }

    public enum RotationAxis
    {
        /// <summary>
        /// All is the first member, so an unset field rotates about every axis.
        /// </summary>
        All, Y, X, Z
    }
}
