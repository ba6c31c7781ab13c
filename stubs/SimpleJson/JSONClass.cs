// Stand-in for the SimpleJSON library: a JSON object, its keys kept in the order they were added.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SimpleJson
{
    public class JSONClass : JSONNode
    {
        private readonly List<string> _keys = new List<string>();
        private readonly Dictionary<string, JSONNode> _items = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get
            {
                JSONNode node;
                if (key != null && _items.TryGetValue(key, out node))
                    return node;
                return new JSONLazyCreator(this, key);
            }
            set { Add(key, value); }
        }

        /// <summary>The value at a position in key order.</summary>
        public override JSONNode this[int index]
        {
            get
            {
                // An index out of range gives a lazy creator here; SimpleJSON's JSONClass returns
                // null.
                if (index < 0 || index >= _keys.Count)
                    return new JSONLazyCreator(null, null);
                return _items[_keys[index]];
            }
            set
            {
                if (index >= 0 && index < _keys.Count)
                    _items[_keys[index]] = value;
            }
        }

        public override int Count
        {
            get { return _keys.Count; }
        }

        /// <summary>Sets the key (a null key makes a fresh unique one); the last value wins.</summary>
        public override void Add(string key, JSONNode item)
        {
            // Only a null key gets a fresh key here; SimpleJSON's JSONClass also gives an empty
            // key a fresh one.
            if (key == null)
                key = System.Guid.NewGuid().ToString();
            if (!_items.ContainsKey(key))
                _keys.Add(key);
            _items[key] = item;
        }

        public override JSONNode Remove(string key)
        {
            JSONNode node;
            if (key == null || !_items.TryGetValue(key, out node))
                return null;
            _items.Remove(key);
            _keys.Remove(key);
            return node;
        }

        public override JSONNode Remove(int index)
        {
            if (index < 0 || index >= _keys.Count)
                return null;
            return Remove(_keys[index]);
        }

        public override JSONNode Remove(JSONNode node)
        {
            foreach (var key in _keys)
            {
                if (ReferenceEquals(_items[key], node))
                    return Remove(key);
            }
            return null;
        }

        public override bool ContainsKey(string key)
        {
            return key != null && _items.ContainsKey(key);
        }

        public override List<string> GetKeys()
        {
            return new List<string>(_keys);
        }

        public override IEnumerable<JSONNode> Children
        {
            get { return _keys.Select(k => _items[k]).ToList(); }
        }

        internal override void Write(StringBuilder sb, bool sorted)
        {
            IEnumerable<string> keys = _keys;
            if (sorted)
                keys = _keys.OrderBy(k => k, System.StringComparer.Ordinal);
            sb.Append('{');
            bool first = true;
            foreach (var key in keys)
            {
                if (!first)
                    sb.Append(',');
                first = false;
                WriteString(sb, key);
                sb.Append(':');
                WriteNode(sb, _items[key], sorted);
            }
            sb.Append('}');
        }

        internal static void WriteNode(StringBuilder sb, JSONNode node, bool sorted)
        {
            if (ReferenceEquals(node, null))
                sb.Append("null");
            else
                node.Write(sb, sorted);
        }
    }
}
