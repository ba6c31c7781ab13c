// Stand-in for the SimpleJSON library (namespace SimpleJson): a small working replacement written
// from the client's calls. JSONNode is the base of every node; a missing key or index reads as an
// empty node (JSONLazyCreator) that puts itself into its parent when it is assigned.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJson
{
    public class JSONNode : IEnumerable<JSONNode>
    {
        #region Children

        public virtual JSONNode this[string key]
        {
            get { return new JSONLazyCreator(null, key); }
            set { }
        }

        public virtual JSONNode this[int index]
        {
            get { return new JSONLazyCreator(null, null); }
            set { }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public virtual void Add(string key, JSONNode item)
        {
        }

        public void Add(JSONNode item)
        {
            Add(null, item);
        }

        public virtual JSONNode Remove(string key)
        {
            return null;
        }

        public virtual JSONNode Remove(int index)
        {
            return null;
        }

        public virtual JSONNode Remove(JSONNode node)
        {
            return node;
        }

        public virtual bool ContainsKey(string key)
        {
            return false;
        }

        /// <summary>The keys of an object, as a copy (empty for any other node).</summary>
        public virtual List<string> GetKeys()
        {
            return new List<string>();
        }

        public virtual IEnumerable<JSONNode> Children
        {
            get { yield break; }
        }

        public IEnumerator<JSONNode> GetEnumerator()
        {
            return Children.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Values

        /// <summary>The text of a value node; "" for objects, arrays and missing nodes.</summary>
        public virtual string Value
        {
            get { return string.Empty; }
            set { }
        }

        public virtual int AsInt
        {
            get
            {
                int i;
                if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                    return i;
                return (int)AsDouble;
            }
            set { SetNumber(value.ToString(CultureInfo.InvariantCulture)); }
        }

        public virtual uint AsUInt
        {
            get
            {
                uint i;
                if (uint.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                    return i;
                return (uint)AsLong;
            }
            set { SetNumber(value.ToString(CultureInfo.InvariantCulture)); }
        }

        public virtual long AsLong
        {
            get
            {
                long l;
                if (long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                    return l;
                return (long)AsDouble;
            }
            set { SetNumber(value.ToString(CultureInfo.InvariantCulture)); }
        }

        public virtual float AsFloat
        {
            get { return (float)AsDouble; }
            set { SetNumber(value.ToString(CultureInfo.InvariantCulture)); }
        }

        public virtual double AsDouble
        {
            get
            {
                double d;
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    return d;
                return 0;
            }
            set { SetNumber(value.ToString(CultureInfo.InvariantCulture)); }
        }

        /// <summary>"true"/"false" in any case, or a number that is not 0.</summary>
        public virtual bool AsBool
        {
            get
            {
                bool b;
                if (bool.TryParse(Value, out b))
                    return b;
                return AsDouble != 0;
            }
            set { SetBool(value); }
        }

        /// <summary>This node as an array, or null when it is something else.</summary>
        public virtual JSONArray AsArray
        {
            get { return this as JSONArray; }
        }

        /// <summary>This node as an object, or null when it is something else.</summary>
        public virtual JSONClass AsObject
        {
            get { return this as JSONClass; }
        }

        /// <summary>Writing a number into a value node (a missing node becomes one).</summary>
        protected virtual void SetNumber(string text)
        {
        }

        protected virtual void SetBool(bool value)
        {
        }

        #endregion

        #region Conversions

        public static implicit operator JSONNode(string s)
        {
            return new JSONData(s);
        }

        public static implicit operator JSONNode(int i)
        {
            return new JSONData(i);
        }

        public static implicit operator JSONNode(long l)
        {
            return new JSONData(l);
        }

        public static implicit operator JSONNode(float f)
        {
            return new JSONData(f);
        }

        public static implicit operator JSONNode(double d)
        {
            return new JSONData(d);
        }

        public static implicit operator JSONNode(bool b)
        {
            return new JSONData(b);
        }

        /// <summary>The node's Value; null for a null or missing node.</summary>
        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        /// <summary>A missing node equals null; other nodes are equal only to themselves.</summary>
        public static bool operator ==(JSONNode a, object b)
        {
            bool aNull = ReferenceEquals(a, null) || a is JSONLazyCreator;
            bool bNull = ReferenceEquals(b, null) || b is JSONLazyCreator;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Text

        /// <summary>Compact JSON.</summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            Write(sb, false);
            return sb.ToString();
        }

        /// <summary>Compact JSON with the keys of every object in ordinal order.</summary>
        public string ToSortedString()
        {
            var sb = new StringBuilder();
            Write(sb, true);
            return sb.ToString();
        }

        internal virtual void Write(StringBuilder sb, bool sorted)
        {
            sb.Append("null");
        }

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ')
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        #endregion
    }
}
