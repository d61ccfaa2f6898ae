// Replacement for SimpleJSON, with only what the game calls: JSON.Parse, the string indexer, AsArray, AsInt,
// Value, foreach over an array and the comparison with null. The parsing is handed on to Newtonsoft.Json:
// a node wraps the JToken it was given.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            // Strings stay as written (no date conversion).
            using (JsonTextReader reader = new JsonTextReader(new StringReader(aJSON)) { DateParseHandling = DateParseHandling.None })
            {
                return new JSONNode(JToken.ReadFrom(reader));
            }
        }
    }

    public class JSONNode
    {
        protected readonly JToken mToken;

        internal JSONNode(JToken token)
        {
            mToken = token;
        }

        // A missing key gives a node that equals null, whose Value is "" and AsInt 0.
        public JSONNode this[string aKey]
        {
            get
            {
                JObject obj = mToken as JObject;
                return new JSONNode(obj == null ? null : obj[aKey]);
            }
        }

        // null when the node is not an array.
        public JSONArray AsArray
        {
            get
            {
                JArray arr = mToken as JArray;
                return arr == null ? null : new JSONArray(arr);
            }
        }

        public string Value
        {
            get
            {
                JValue v = mToken as JValue;
                return v == null || v.Value == null ? "" : Convert.ToString(v.Value, CultureInfo.InvariantCulture);
            }
        }

        public int AsInt
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
            }
        }

        // A missing key and a JSON null equal null.
        public static bool operator ==(JSONNode a, object b)
        {
            if (b == null)
            {
                return (object)a == null || a.mToken == null || a.mToken.Type == JTokenType.Null;
            }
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
    }

    public class JSONArray : JSONNode, IEnumerable
    {
        internal JSONArray(JArray array) : base(array)
        {
        }

        public IEnumerator GetEnumerator()
        {
            foreach (JToken item in mToken)
            {
                yield return new JSONNode(item);
            }
        }
    }
}
