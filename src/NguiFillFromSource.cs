/*
 * Each frame, including in edit mode, copies the Source sprite's drawRegion onto this object's
 * sprite whenever their z components differ.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NguiFillFromSource : MonoBehaviour
{
    private UISprite _target;
    public UISprite Source;

    private void Start()
    {
        _target = GetComponent<UISprite>();
    }
	
    private void Update()
    {
        if ((_target == null) || (Source == null))
        {
            return;
        }

        if (Mathf.Approximately(_target.drawRegion.z, Source.drawRegion.z))
        {
            return;
        }

        _target.drawRegion = Source.drawRegion;
    }
}
