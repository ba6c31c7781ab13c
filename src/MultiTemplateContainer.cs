/*
 * On Start, picks a prefab matching the runtime class name of the context held by the
 * NguiItemDataContext on this object and instantiates it as a child. If that component is missing,
 * it only logs. If no template matches, it logs and destroys the context's game object, which
 * removes the list entry that had no visual.
 */
using EZData;
using UnityEngine;

public class MultiTemplateContainer : MonoBehaviour
{
    public MultiTemplateContainerPair[] Templates;

    public void Start()
    {
        NguiItemDataContext nguiItemDataContext = GetComponent<NguiItemDataContext>();
        if (nguiItemDataContext == null)
        {
            CoreBase.Log("NguiItemDataContext not found in '{0}'", name);
            return;
        }

        // Type.Name has no namespace, so a context of class MarchProgressItem matches a pair whose
        // ContextClassName is exactly "MarchProgressItem".
        string contextClassName = nguiItemDataContext.Context.GetType().Name;

        GameObject template = FindTemplateForContext(contextClassName);
        if (template == null)
        {
            CoreBase.Log("Template for context '{0}' not found in '{1}'", contextClassName, name);
            Destroy(nguiItemDataContext.gameObject);
            return;
        }

        GameObject instance = Instantiate(template);
        instance.transform.parent = transform;
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition = Vector3.one;
    }

    private GameObject FindTemplateForContext(string contextClassName)
    {
        // Pairs are checked in array order and the first match wins. The comparison is ordinal, so
        // it is case-sensitive.
        for (int i = 0; i < Templates.Length; i++)
        {
            MultiTemplateContainerPair pair = Templates[i];
            if (string.CompareOrdinal(pair.ContextClassName, contextClassName) != 0)
                continue;

            return pair.Template;
        }
        return null;
    }

    /// <summary>
    /// Serializable lets the pairs be filled in through the Unity inspector.
    /// </summary>
    [System.Serializable]
    public class MultiTemplateContainerPair
    {
        public string ContextClassName;
        public GameObject Template;
    }
}
