/*
 * Clones Template for one list item and attaches an NguiItemDataContext bound to itemContext with
 * the given index. It returns the clone with no parent.
 */
using UnityEngine;
using EZData;

[AddComponentMenu("NGUI/NData/List Item Template")]
[System.Serializable]
public class NguiListItemTemplate : MonoBehaviour {
    public GameObject Template;

    public GameObject Instantiate(Context itemContext, int index)
    {
        if (Template == null)
            return null;
	
        var ret = GameObject.Instantiate(Template) as GameObject;
		
			// Unity's Instantiate remaps references to the cloned root onto the clone itself.
			// Nested templates that pointed at it are set back to the original Template.
			var children = ret.GetComponentsInChildren<NguiListItemTemplate>();
			foreach(var child in children)
			{
				if (child.Template == ret)
					child.Template = Template;
			}
		
		var ctx = ret.AddComponent<NguiItemDataContext>();

		// The clone sits under this object only while SetContext rebinds its children, then it is
		// detached. The caller must place it.
		ret.transform.parent = transform;
		
		ctx.SetContext(itemContext);
        ret.transform.parent = null;
        ctx.SetIndex(index);

        return ret;
    }
}
