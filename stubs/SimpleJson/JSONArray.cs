// Stand-in for the SimpleJSON library: a JSON array.
using System.Collections.Generic;
using System.Text;

namespace SimpleJson
{
    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> _list = new List<JSONNode>();

        /// <summary>The element at the index; an index past the end reads as a missing node that
        /// is appended when it is assigned.</summary>
        public override JSONNode this[int index]
        {
            get
            {
                if (index < 0 || index >= _list.Count)
                    return new JSONLazyCreator(this, null);
                return _list[index];
            }
            set
            {
                if (index < 0 || index >= _list.Count)
                    _list.Add(value);
                else
                    _list[index] = value;
            }
        }

        public override int Count
        {
            get { return _list.Count; }
        }

        /// <summary>Appends the item; an array has no keys, so the key is not kept.</summary>
        public override void Add(string key, JSONNode item)
        {
            _list.Add(item);
        }

        public override JSONNode Remove(int index)
        {
            if (index < 0 || index >= _list.Count)
                return null;
            var node = _list[index];
            _list.RemoveAt(index);
            return node;
        }

        public override JSONNode Remove(JSONNode node)
        {
            int index = _list.FindIndex(n => ReferenceEquals(n, node));
            return index < 0 ? null : Remove(index);
        }

        public override IEnumerable<JSONNode> Children
        {
            get { return new List<JSONNode>(_list); }
        }

        internal override void Write(StringBuilder sb, bool sorted)
        {
            sb.Append('[');
            for (int i = 0; i < _list.Count; i++)
            {
                if (i > 0)
                    sb.Append(',');
                JSONClass.WriteNode(sb, _list[i], sorted);
            }
            sb.Append(']');
        }
    }
}
