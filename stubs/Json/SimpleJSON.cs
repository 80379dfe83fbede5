// Stands in for the SimpleJSON single-file library: a JSON node tree with index access, Value and Count.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        // Leaves have no children: indexing them gives null.
        public virtual JSONNode this[int aIndex]
        {
            get { return null; }
        }

        public virtual JSONNode this[string aKey]
        {
            get { return null; }
        }

        public virtual string Value
        {
            get { return string.Empty; }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        // Parses JSON text (through the MiniJSON reader); null on bad input.
        public static JSONNode Parse(string aJSON)
        {
            object parsed = MiniJSON.Json.Deserialize(aJSON);
            return parsed == null ? null : FromObject(parsed);
        }

        static JSONNode FromObject(object value)
        {
            IDictionary<string, object> dict = value as IDictionary<string, object>;
            if (dict != null)
            {
                JSONObject obj = new JSONObject();
                foreach (KeyValuePair<string, object> pair in dict)
                {
                    obj.Add(pair.Key, FromObject(pair.Value));
                }
                return obj;
            }
            IList list = value as IList;
            if (list != null)
            {
                JSONArray array = new JSONArray();
                foreach (object item in list)
                {
                    array.Add(FromObject(item));
                }
                return array;
            }
            if (value is bool)
            {
                return new JSONString((bool)value ? "true" : "false");
            }
            return new JSONString(value == null ? "null" : System.Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> _items = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < _items.Count ? _items[aIndex] : null; }
        }

        public override int Count
        {
            get { return _items.Count; }
        }

        public void Add(JSONNode aItem)
        {
            _items.Add(aItem);
        }
    }

    public class JSONObject : JSONNode
    {
        readonly Dictionary<string, JSONNode> _items = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                // A missing key gives null here; SimpleJSON returns a placeholder node that
                // compares equal to null and whose Value is empty, so reading Value on a missing
                // key throws only in this stub.
                return _items.TryGetValue(aKey, out node) ? node : null;
            }
        }

        public void Add(string aKey, JSONNode aItem)
        {
            _items[aKey] = aItem;
        }
    }

    public class JSONString : JSONNode
    {
        readonly string _value;

        public JSONString(string aValue)
        {
            _value = aValue;
        }

        public override string Value
        {
            get { return _value; }
        }
    }
}
