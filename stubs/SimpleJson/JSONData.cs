// Stand-in for the SimpleJSON library: a value node (string, number, true/false or null). The
// value is kept as its text, with its kind, so ToString writes numbers and booleans unquoted.
using System.Globalization;
using System.Text;

namespace SimpleJson
{
    public class JSONData : JSONNode
    {
        internal enum Kind
        {
            String,
            Number,
            Bool,
            Null
        }

        private string _value;
        private Kind _kind;

        public JSONData(string value)
        {
            _value = value;
            _kind = value == null ? Kind.Null : Kind.String;
        }

        public JSONData(int value)
        {
            SetNumber(value.ToString(CultureInfo.InvariantCulture));
        }

        public JSONData(long value)
        {
            SetNumber(value.ToString(CultureInfo.InvariantCulture));
        }

        public JSONData(float value)
        {
            SetNumber(value.ToString(CultureInfo.InvariantCulture));
        }

        public JSONData(double value)
        {
            SetNumber(value.ToString(CultureInfo.InvariantCulture));
        }

        public JSONData(bool value)
        {
            SetBool(value);
        }

        internal JSONData(string text, Kind kind)
        {
            _value = text;
            _kind = kind;
        }

        public override string Value
        {
            get { return _value ?? string.Empty; }
            set
            {
                _value = value;
                _kind = value == null ? Kind.Null : Kind.String;
            }
        }

        protected override void SetNumber(string text)
        {
            _value = text;
            _kind = Kind.Number;
        }

        protected override void SetBool(bool value)
        {
            _value = value ? "true" : "false";
            _kind = Kind.Bool;
        }

        /// <summary>
        /// Numbers and booleans are written unquoted here; SimpleJSON's JSONData writes every value
        /// in quotes.
        /// </summary>
        internal override void Write(StringBuilder sb, bool sorted)
        {
            switch (_kind)
            {
                case Kind.Number:
                case Kind.Bool:
                    sb.Append(_value);
                    break;
                case Kind.Null:
                    sb.Append("null");
                    break;
                default:
                    WriteString(sb, _value);
                    break;
            }
        }
    }
}
