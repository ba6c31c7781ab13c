// Stand-in for the Unity engine: renderers, meshes and lights. They hold their values and draw nothing.
namespace UnityEngine
{
    public abstract class Renderer : Component
    {
        private Material _material;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        public Material[] materials { get; set; } = new Material[0];
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public bool useLightProbes { get; set; }
        public Rendering.LightProbeUsage lightProbeUsage { get; set; }
        public bool receiveShadows { get; set; }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; }
        /// <summary>
        /// True whenever the renderer is enabled and its object is active, with no camera involved;
        /// in Unity it is true only while some camera renders it.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

        // Reading material gives this renderer its own copy of the shared one, as the engine does.
        public Material material
        {
            get
            {
                if (_material == null && sharedMaterial != null) _material = new Material(sharedMaterial);
                return _material ?? sharedMaterial;
            }
            set
            {
                _material = value;
                sharedMaterial = value;
            }
        }

        /// <summary>
        /// A box at the position sized by the world scale, whatever is drawn; Unity's bounds
        /// enclose the actual mesh or sprite.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        public Matrix4x4 localToWorldMatrix { get { return transform.localToWorldMatrix; } }

        public Matrix4x4 worldToLocalMatrix { get { return transform.worldToLocalMatrix; } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get; set; }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }

    public enum LightProbeUsage { Off = 0, BlendProbes = 1 }
}
