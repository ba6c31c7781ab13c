/*
 * Draws a scrolling strip between two local points: Init orients this object, stretches the Arrow
 * child along the segment and tints a per-renderer material copy, Update scrolls that copy's
 * texture each frame, and OnDestroy frees it. Init must run before the first Update.
 */
using UnityEngine;

public class ArrowHelper5 : MonoBehaviour 
{
    #region Statics

    private const float MINIMAL_DISTANCE = -0.01f;
    
    #endregion

    /// <summary>
    /// Direct link to Arrow
    /// </summary>
    public Transform Arrow;
    /// <summary>
    /// Direct link to Arrow's renderer
    /// </summary>
    public MeshRenderer ArrowRenderer;
    
    public float Size = 0.01f;
    public float Speed = 0.1f;


    private Material material;

    public void Init(Vector3 startPosition, Vector3 endPosition, Color currentColor)
    {
        //calculate rotation angle
        var offset = startPosition - endPosition;

        // Vector3.Angle is unsigned, so offset.x sets the sign; offset (1,0) gives 90, which turns
        // local +y to (-1,0), toward the end point.
        float angle = -Vector3.Angle(Vector3.down, offset);
        
        if (offset.x > 0)
        {
            angle = -angle;
        }
        
        transform.localEulerAngles = new Vector3(0, 0, angle);

        //move point to center
        transform.localPosition = startPosition;
        
        //calc scale
        var distance = (startPosition - endPosition).magnitude;


        Arrow.transform.localPosition = new Vector3(0, distance / 2, MINIMAL_DISTANCE);
        Arrow.transform.localScale = new Vector3(Size, distance, 1);
        Arrow.transform.localRotation = Quaternion.Euler(0, 0, 180);

        if (material == null)
        {
            material = ArrowRenderer.material;
        }

        material.color = currentColor;

        // Tiling of length / Size keeps each repeat square; a length of 2 with Size 0.01 repeats
        // 200 times.
        material.mainTextureScale = new Vector2(1, distance / Size);
    }

    private void Update()
    {
        var offset = material.mainTextureOffset;
        offset.y += Speed * Time.deltaTime;
        offset.y %= 1;

        material.mainTextureOffset = offset;
    }

    private void OnDestroy()
    {
        if (material != null)
        {
            Destroy(material);
        }
    }
}
