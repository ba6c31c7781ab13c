// Stand-in for the SimpleJSON library: what a missing key or index reads as. It reads as empty
// (Value "", numbers 0, false, an empty array or object, equal to null) and puts itself into its
// parent the first time something is assigned to it.
using System.Text;

namespace SimpleJson
{
    internal class JSONLazyCreator : JSONNode
    {
        private JSONNode _parent;
        private readonly string _key;

        /// <summary>parent null: a node with nowhere to go (read from a value node).</summary>
        public JSONLazyCreator(JSONNode parent, string key)
        {
            _parent = parent;
            _key = key;
        }

        private T Set<T>(T node) where T : JSONNode
        {
            if (!ReferenceEquals(_parent, null))
            {
                if (_key == null)
                    _parent.Add(node);
                else
                    _parent.Add(_key, node);
                _parent = null;
            }
            return node;
        }

        public override JSONNode this[string key]
        {
            get { return new JSONLazyCreator(this, key); }
            set { Set(new JSONClass())[key] = value; }
        }

        public override JSONNode this[int index]
        {
            get { return new JSONLazyCreator(this, null); }
            set { Set(new JSONArray()).Add(value); }
        }

        public override void Add(string key, JSONNode item)
        {
            if (key == null)
                Set(new JSONArray()).Add(item);
            else
                Set(new JSONClass()).Add(key, item);
        }

        public override JSONArray AsArray
        {
            get { return new JSONArray(); }
        }

        public override JSONClass AsObject
        {
            get { return new JSONClass(); }
        }

        public override string Value
        {
            get { return string.Empty; }
            set { Set(new JSONData(value)); }
        }

        protected override void SetNumber(string text)
        {
            Set(new JSONData(text, JSONData.Kind.Number));
        }

        protected override void SetBool(bool value)
        {
            Set(new JSONData(value));
        }

        internal override void Write(StringBuilder sb, bool sorted)
        {
            sb.Append("null");
        }
    }
}
