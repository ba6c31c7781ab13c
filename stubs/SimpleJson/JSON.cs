// Stand-in for the SimpleJSON library: JSON.Parse. Reads JSON as the client writes and receives
// it: strings in double or single quotes, a comma before a closing bracket, bare words and
// numbers. Bytes are read as UTF-8 text.
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SimpleJson
{
    public static class JSON
    {
        /// <summary>The parsed root node; null for empty text. Throws FormatException on bad text.</summary>
        public static JSONNode Parse(string text)
        {
            if (text == null)
                return null;
            var parser = new Parser(text);
            return parser.ParseRoot();
        }

        public static JSONNode Parse(byte[] data)
        {
            if (data == null)
                return null;
            return Parse(new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'));
        }

        private class Parser
        {
            private static readonly Regex Number = new Regex(@"^-?(0|[1-9][0-9]*)(\.[0-9]+)?([eE][+-]?[0-9]+)?$");

            private readonly string _text;
            private int _pos;

            public Parser(string text)
            {
                _text = text;
            }

            public JSONNode ParseRoot()
            {
                SkipSpace();
                if (_pos >= _text.Length)
                    return null;
                var node = ParseValue();
                SkipSpace();
                if (_pos < _text.Length)
                    throw Error("text after the end");
                return node;
            }

            private JSONNode ParseValue()
            {
                SkipSpace();
                if (_pos >= _text.Length)
                    throw Error("unexpected end");
                char c = _text[_pos];
                if (c == '{')
                    return ParseObject();
                if (c == '[')
                    return ParseArray();
                if (c == '"' || c == '\'')
                    return new JSONData(ParseString());
                return ParseWord();
            }

            private JSONClass ParseObject()
            {
                var obj = new JSONClass();
                _pos++;
                while (true)
                {
                    SkipSpace();
                    if (_pos >= _text.Length)
                        throw Error("unclosed object");
                    if (_text[_pos] == '}')
                    {
                        _pos++;
                        return obj;
                    }
                    string key = _text[_pos] == '"' || _text[_pos] == '\'' ? ParseString() : ReadWord();
                    SkipSpace();
                    if (_pos >= _text.Length || _text[_pos] != ':')
                        throw Error("':' expected");
                    _pos++;
                    obj.Add(key, ParseValue());
                    SkipSpace();
                    if (_pos < _text.Length && _text[_pos] == ',')
                        _pos++;
                    else if (_pos < _text.Length && _text[_pos] != '}')
                        throw Error("',' or '}' expected");
                }
            }

            private JSONArray ParseArray()
            {
                var array = new JSONArray();
                _pos++;
                while (true)
                {
                    SkipSpace();
                    if (_pos >= _text.Length)
                        throw Error("unclosed array");
                    if (_text[_pos] == ']')
                    {
                        _pos++;
                        return array;
                    }
                    array.Add(ParseValue());
                    SkipSpace();
                    if (_pos < _text.Length && _text[_pos] == ',')
                        _pos++;
                    else if (_pos < _text.Length && _text[_pos] != ']')
                        throw Error("',' or ']' expected");
                }
            }

            private string ParseString()
            {
                char quote = _text[_pos++];
                var sb = new StringBuilder();
                while (true)
                {
                    if (_pos >= _text.Length)
                        throw Error("unclosed string");
                    char c = _text[_pos++];
                    if (c == quote)
                        return sb.ToString();
                    if (c != '\\')
                    {
                        sb.Append(c);
                        continue;
                    }
                    if (_pos >= _text.Length)
                        throw Error("unclosed string");
                    c = _text[_pos++];
                    switch (c)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'u':
                            if (_pos + 4 > _text.Length)
                                throw Error("bad \\u escape");
                            sb.Append((char)int.Parse(_text.Substring(_pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                            _pos += 4;
                            break;
                        default: sb.Append(c); break;
                    }
                }
            }

            /// <summary>true, false, null, a number, or any other bare word (kept as a string).</summary>
            private JSONNode ParseWord()
            {
                string word = ReadWord();
                if (word.Length == 0)
                    throw Error("value expected");
                switch (word)
                {
                    case "true": return new JSONData(true);
                    case "false": return new JSONData(false);
                    case "null": return new JSONData((string)null);
                }
                // Bare words become typed nodes here (true, false, null, numbers); SimpleJSON's
                // own parser stores every value as a string node.
                if (Number.IsMatch(word))
                    return new JSONData(word, JSONData.Kind.Number);
                return new JSONData(word);
            }

            private string ReadWord()
            {
                int start = _pos;
                while (_pos < _text.Length && ",:]}[{".IndexOf(_text[_pos]) < 0 && !char.IsWhiteSpace(_text[_pos]))
                    _pos++;
                return _text.Substring(start, _pos - start);
            }

            private void SkipSpace()
            {
                while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos]))
                    _pos++;
            }

            private FormatException Error(string what)
            {
                return new FormatException("JSON.Parse: " + what + " at " + _pos);
            }
        }
    }
}
