// Stands in for the MiniJSON single-file library: JSON text <-> Dictionary<string, object> / List<object> / long / double / string / bool / null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MiniJSON
{
    public static class Json
    {
        // Objects become Dictionary<string, object>, arrays List<object>, integers long, other numbers double.
        // A comma before '}' is skipped; any other fault in the text gives null.
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                Reader reader = new Reader(json);
                object value = reader.ReadValue();
                reader.SkipSpace();
                // Text left over after the first value gives null here; MiniJSON returns the first
                // value and ignores whatever follows it.
                return reader.AtEnd ? value : null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        public static string Serialize(object value)
        {
            StringBuilder sb = new StringBuilder();
            Write(sb, value);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object value)
        {
            if (value == null)
            {
                sb.Append("null");
            }
            else if (value is string || value is char)
            {
                WriteString(sb, value.ToString());
            }
            else if (value is bool)
            {
                sb.Append((bool)value ? "true" : "false");
            }
            else if (value is IDictionary)
            {
                IDictionary dict = (IDictionary)value;
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry entry in dict)
                {
                    if (!first)
                    {
                        sb.Append(',');
                    }
                    first = false;
                    WriteString(sb, entry.Key.ToString());
                    sb.Append(':');
                    Write(sb, entry.Value);
                }
                sb.Append('}');
            }
            else if (value is IEnumerable)
            {
                sb.Append('[');
                bool first = true;
                foreach (object item in (IEnumerable)value)
                {
                    if (!first)
                    {
                        sb.Append(',');
                    }
                    first = false;
                    Write(sb, item);
                }
                sb.Append(']');
            }
            else if (value is float || value is double || value is decimal)
            {
                sb.Append(Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is IConvertible)
            {
                sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else
            {
                WriteString(sb, value.ToString());
            }
        }

        static void WriteString(StringBuilder sb, string s)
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
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }

        sealed class Reader
        {
            readonly string _text;
            int _pos;

            public Reader(string text)
            {
                _text = text;
            }

            public bool AtEnd
            {
                get { return _pos >= _text.Length; }
            }

            public void SkipSpace()
            {
                while (!AtEnd && char.IsWhiteSpace(_text[_pos]))
                {
                    _pos++;
                }
            }

            char Peek()
            {
                SkipSpace();
                if (AtEnd)
                {
                    throw new FormatException("unexpected end");
                }
                return _text[_pos];
            }

            void Expect(char c)
            {
                if (Peek() != c)
                {
                    throw new FormatException("expected " + c);
                }
                _pos++;
            }

            public object ReadValue()
            {
                char c = Peek();
                if (c == '{')
                {
                    return ReadObject();
                }
                if (c == '[')
                {
                    return ReadArray();
                }
                if (c == '"')
                {
                    return ReadString();
                }
                if (c == '-' || char.IsDigit(c))
                {
                    return ReadNumber();
                }
                if (ReadWord("true"))
                {
                    return true;
                }
                if (ReadWord("false"))
                {
                    return false;
                }
                if (ReadWord("null"))
                {
                    return null;
                }
                throw new FormatException("unexpected " + c);
            }

            bool ReadWord(string word)
            {
                if (string.CompareOrdinal(_text, _pos, word, 0, word.Length) != 0)
                {
                    return false;
                }
                _pos += word.Length;
                return true;
            }

            Dictionary<string, object> ReadObject()
            {
                Dictionary<string, object> result = new Dictionary<string, object>();
                Expect('{');
                if (Peek() == '}')
                {
                    _pos++;
                    return result;
                }
                while (true)
                {
                    if (Peek() != '"')
                    {
                        throw new FormatException("expected a key");
                    }
                    string key = ReadString();
                    Expect(':');
                    result[key] = ReadValue();
                    char c = Peek();
                    _pos++;
                    if (c == '}')
                    {
                        return result;
                    }
                    if (c != ',')
                    {
                        throw new FormatException("expected , or }");
                    }
                    if (Peek() == '}')
                    {
                        _pos++;
                        return result;
                    }
                }
            }

            List<object> ReadArray()
            {
                List<object> result = new List<object>();
                Expect('[');
                if (Peek() == ']')
                {
                    _pos++;
                    return result;
                }
                while (true)
                {
                    result.Add(ReadValue());
                    char c = Peek();
                    _pos++;
                    if (c == ']')
                    {
                        return result;
                    }
                    // A comma just before ']' makes the next ReadValue throw, so the whole text
                    // gives null here; MiniJSON skips such a comma in arrays as well as in
                    // objects.
                    if (c != ',')
                    {
                        throw new FormatException("expected , or ]");
                    }
                }
            }

            string ReadString()
            {
                Expect('"');
                StringBuilder sb = new StringBuilder();
                while (true)
                {
                    if (AtEnd)
                    {
                        throw new FormatException("unterminated string");
                    }
                    char c = _text[_pos++];
                    if (c == '"')
                    {
                        return sb.ToString();
                    }
                    if (c != '\\')
                    {
                        sb.Append(c);
                        continue;
                    }
                    if (AtEnd)
                    {
                        throw new FormatException("unterminated string");
                    }
                    char e = _text[_pos++];
                    switch (e)
                    {
                        case '"': case '\\': case '/': sb.Append(e); break;
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'u':
                            if (_pos + 4 > _text.Length)
                            {
                                throw new FormatException("bad \\u escape");
                            }
                            sb.Append((char)int.Parse(_text.Substring(_pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                            _pos += 4;
                            break;
                        default:
                            throw new FormatException("bad escape");
                    }
                }
            }

            object ReadNumber()
            {
                int start = _pos;
                while (!AtEnd && "+-0123456789.eE".IndexOf(_text[_pos]) >= 0)
                {
                    _pos++;
                }
                string s = _text.Substring(start, _pos - start);
                long l;
                // A number with an exponent but no point, such as 1e5, becomes the double 100000
                // here; MiniJSON tries only long for it and gives 0.
                if (s.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0 && long.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l))
                {
                    return l;
                }
                double d;
                if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    return d;
                }
                throw new FormatException("bad number " + s);
            }
        }
    }
}
