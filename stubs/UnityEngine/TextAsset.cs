// Stand-in for the Unity engine: TextAsset, a file's bytes and its text (UTF-8).
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset() : this(string.Empty) { }

        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text ?? string.Empty); }

        internal TextAsset(byte[] bytes) { _bytes = bytes ?? new byte[0]; }

        public byte[] bytes { get { return _bytes; } }

        public string text
        {
            get
            {
                var hasBom = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF;
                return hasBom ? Encoding.UTF8.GetString(_bytes, 3, _bytes.Length - 3) : Encoding.UTF8.GetString(_bytes);
            }
        }

        public override string ToString() { return text; }
    }
}
