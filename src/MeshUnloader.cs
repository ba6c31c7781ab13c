/*
 * Remembers the shared mesh of its MeshFilter, or failing that its SkinnedMeshRenderer, and
 * unloads that asset through Resources each time the object is disabled.
 */
using UnityEngine;

public class MeshUnloader : MonoBehaviour
{
    Mesh _mesh;

    void Awake()
    {
        var mesh = GetComponent<MeshFilter>();
        if (mesh)
        {
            _mesh = mesh.sharedMesh;
            return;
        }
        var mesh2 = GetComponent<SkinnedMeshRenderer>();
        if (mesh2)  
            _mesh = mesh2.sharedMesh;  
    }

    void OnDisable()
    {
        if (!_mesh)
            return;
        Resources.UnloadAsset(_mesh);
    }
}
