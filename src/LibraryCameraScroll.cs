/*
 * Eases a camera's local height toward a target set from a 0 to 1 scroll value, while keeping the
 * camera aimed at target.
 */
using UnityEngine;

public class LibraryCameraScroll : MonoBehaviour
{  
    public Transform target;  

    private float _newPosition;
    private Vector3 _newPosVector3;

    private Vector2 _bounds = new Vector2(-2.0f, 2.2f);
    private float _velocity;

    void Start()
    {
        SetCameraPosition(0);
    }

    void Update()
    {
        if (transform.localPosition != _newPosVector3)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, _newPosVector3, 5 * Time.deltaTime);
        }
        transform.LookAt(target);
    }

    public void SetCameraPosition(float scrollDrag)
    {
        // Mathf.Lerp clamps, so 0 gives 2.2, 1 gives -2.0 and 0.5 gives 0.1; x and z stay as they
        // are.
        _newPosition = Mathf.Lerp(_bounds.y, _bounds.x, scrollDrag);
        _newPosVector3 = new Vector3(transform.localPosition.x, _newPosition, transform.localPosition.z);
    }

    public void ResetCameraPosition()
    {
        SetCameraPosition(0);
        transform.localPosition = _newPosVector3;
        transform.LookAt(target);
    }  
}
