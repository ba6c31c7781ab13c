// Stand-in for the Unity engine: assets that are not rebuilt (textures, sprites, materials, shaders,
// meshes, clips). They hold their values and draw or play nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Pixels are not decoded; a PNG gives its size from its header.
        public bool LoadImage(byte[] data)
        {
            // Unlike Unity, which decodes the image and returns false for data it can't read, any
            // non-empty data returns true here; the size changes only for a PNG header.
            if (data == null || data.Length == 0) return false;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            return true;
        }

        /// <summary>
        /// Does nothing here; Unity uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public Bounds bounds
        {
            get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> Ids = new Dictionary<string, int>();

        // Every shader name is found: there is no renderer to miss one.
        public static Shader Find(string name) { return new Shader { name = name }; }

        public static int PropertyToID(string name)
        {
            int id;
            if (!Ids.TryGetValue(name, out id)) Ids[name] = id = Ids.Count + 1;
            return id;
        }
    }

    // A material keeps the values set on it, by property name (or by the id Shader.PropertyToID gives).
    public class Material : Object
    {
        private Dictionary<string, object> _values = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? string.Empty : shader.name;
        }

        public Material(Material source)
        {
            CopyPropertiesFromMaterial(source);
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
        }

        public Shader shader { get; set; }

        public int renderQueue { get; set; } = 2000;

        public Color color { get { return Get("_Color", Color.white); } set { _values["_Color"] = value; } }

        public Texture mainTexture { get { return Get<Texture>("_MainTex", null); } set { _values["_MainTex"] = value; } }

        public Vector2 mainTextureOffset { get { return Get("_MainTex_Offset", Vector2.zero); } set { _values["_MainTex_Offset"] = value; } }

        public Vector2 mainTextureScale { get { return Get("_MainTex_Scale", Vector2.one); } set { _values["_MainTex_Scale"] = value; } }

        /// <summary>
        /// True here only once a value was set under that exact name; Unity asks the shader whether
        /// it has the property.
        /// </summary>
        public bool HasProperty(string propertyName) { return _values.ContainsKey(propertyName); }

        private T Get<T>(string key, T fallback)
        {
            object v;
            return _values.TryGetValue(key, out v) && v is T ? (T)v : fallback;
        }

        /// <summary>
        /// Ids and names are separate keys here, so a value set by name is not seen by id; in Unity
        /// both reach the same property.
        /// </summary>
        private static string Key(int id) { return "#" + id; }

        public void SetFloat(string propertyName, float value) { _values[propertyName] = value; }
        public void SetFloat(int nameID, float value) { _values[Key(nameID)] = value; }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
        public float GetFloat(int nameID) { return Get(Key(nameID), 0f); }
        public void SetVector(string propertyName, Vector4 value) { _values[propertyName] = value; }
        public void SetVector(int nameID, Vector4 value) { _values[Key(nameID)] = value; }
        public Vector4 GetVector(string propertyName) { return Get(propertyName, Vector4.zero); }
        public void SetMatrix(string propertyName, Matrix4x4 value) { _values[propertyName] = value; }

        public void CopyPropertiesFromMaterial(Material mat) { _values = new Dictionary<string, object>(mat._values); }

        internal override Object CloneAsset()
        {
            var copy = (Material)base.CloneAsset();
            copy._values = new Dictionary<string, object>(_values);
            return copy;
        }
    }

    public class Mesh : Object { }

    public class AudioClip : Object
    {
        public float length { get; set; }
        public AudioClipLoadType loadType { get; set; }
        public AudioDataLoadState loadState { get; set; } = AudioDataLoadState.Loaded;
    }

    public enum AudioClipLoadType { DecompressOnLoad = 0, CompressedInMemory = 1, Streaming = 2 }

    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class ScriptableObject : Object { }
}
