/*
 * Parses JSON text into a node tree and writes nodes back out. Parse moves one position, passed by
 * ref through ParseElement, ParseString, Expect and SkipWhite, and each helper advances it past
 * what it consumed or throws at the first character it cannot accept. Objects and arrays become
 * containers filled through the string indexer, strings become JSONData with escapes decoded, and
 * numbers and literals become JSONData holding their raw text. The base members act as an empty
 * leaf: Value is empty, Count is 0, and the setters and Add do nothing.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace SimpleJSON
{
    public class JSONNode
    {
        /// <summary>
        /// A read at any index gives a placeholder bound to this node instead of null, so chains
        /// such as node["a"][0] never throw on a missing entry; the base setter drops the value.
        /// </summary>
        public virtual JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
            set { }
        }
        public virtual JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set { }
        }
        public virtual string Value
        {
            get { return ""; }
            set { }
        }
        public virtual int Count
        {
            get { return 0; }
        }
        /// <summary>
        /// Value goes through int.TryParse, so text such as "3.5", "true" or "99999999999" (beyond
        /// Int32) gives 0, the same as a missing entry.
        /// </summary>
        public int AsInt
        {
            get
            {
                int v;
                return int.TryParse(Value, out v) ? v : 0;
            }
        }

        public virtual void Add(string aKey, JSONNode aItem)
        {
        }
        public virtual JSONNode Remove(string aKey)
        {
            return null;
        }
        public virtual JSONNode Remove(int aIndex)
        {
            return null;
        }
        public virtual JSONNode Remove(JSONNode aNode)
        {
            return aNode;
        }
        public virtual IEnumerable<JSONNode> Children
        {
            get { yield break; }
        }

        // a value is written as a quoted string
        public override string ToString()
        {
            return "\"" + Escape(Value) + "\"";
        }
        public virtual string ToString(string aPrefix)
        {
            return ToString();
        }
        public virtual string ToJSON(int prefix)
        {
            return ToString();
        }
        /// <summary>
        /// Writes a tag byte, then Value as a BinaryWriter string, which is a length prefix
        /// followed by the UTF-8 bytes.
        /// </summary>
        public virtual void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Value);
            aWriter.Write(Value);
        }

        /// <summary>
        /// Only a null reference gives null. A missing key read through the indexer is a
        /// placeholder whose Value is "", so it casts to "".
        /// </summary>
        public static explicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        public static string Escape(string aText)
        {
            StringBuilder result = new StringBuilder();
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '"': result.Append("\\\""); break;
                    case '\\': result.Append("\\\\"); break;
                    case '\b': result.Append("\\b"); break;
                    case '\f': result.Append("\\f"); break;
                    case '\n': result.Append("\\n"); break;
                    case '\r': result.Append("\\r"); break;
                    case '\t': result.Append("\\t"); break;
                    default:
                        if (c < ' ')
                            result.Append("\\u" + ((int)c).ToString("x4"));
                        else
                            result.Append(c);
                        break;
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Takes exactly one element, then allows only whitespace: "[1] x" throws at index 4, and
        /// empty or blank input throws "unexpected end".
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            int i = 0;
            JSONNode result = ParseElement(aJSON, ref i);
            SkipWhite(aJSON, ref i);
            if (i < aJSON.Length)
                throw new Exception("JSON Parse: unexpected '" + aJSON[i] + "' at " + i);
            return result;
        }

        private static JSONNode ParseElement(string aJSON, ref int i)
        {
            SkipWhite(aJSON, ref i);
            if (i >= aJSON.Length)
                throw new Exception("JSON Parse: unexpected end");
            if (aJSON[i] == '{' || aJSON[i] == '[')
            {
                // an object's members are set under their keys; an array's string indexer appends
                bool isObject = aJSON[i] == '{';
                char close = isObject ? '}' : ']';
                JSONNode container = isObject ? new JSONClass() : new JSONArray();
                i++;
                SkipWhite(aJSON, ref i);
                // This check comes before the loop because the loop would read the closing bracket
                // as a key or element and throw; with it, "{}" and "[]" give empty containers.
                if (i < aJSON.Length && aJSON[i] == close)
                {
                    i++;
                    return container;
                }
                while (true)
                {
                    string key = "";
                    if (isObject)
                    {
                        SkipWhite(aJSON, ref i);
                        key = ParseString(aJSON, ref i);
                        SkipWhite(aJSON, ref i);
                        Expect(aJSON, ref i, ':');
                    }
                    container[key] = ParseElement(aJSON, ref i);
                    SkipWhite(aJSON, ref i);
                    // A comma continues the loop; anything else must be the close. A trailing
                    // comma, as in "[1,]", throws, because the next element finds ']' with no
                    // characters to take.
                    if (i < aJSON.Length && aJSON[i] == ',')
                        i++;
                    else
                    {
                        Expect(aJSON, ref i, close);
                        return container;
                    }
                }
            }
            if (aJSON[i] == '"')
                return new JSONData(ParseString(aJSON, ref i));
            // number, true, false or null: kept as its text
            int start = i;
            // A bare scalar runs up to whitespace or one of , : ] } and is not checked, so "tru"
            // or "1.2.3" is kept as text; in "[12, true]" the first scalar is "12".
            while (i < aJSON.Length && !char.IsWhiteSpace(aJSON[i]) && ",:]}".IndexOf(aJSON[i]) < 0)
                i++;
            // Taking nothing means the current character is a delimiter, as in "[,1]", which
            // throws at index 1.
            if (i == start)
                throw new Exception("JSON Parse: unexpected '" + aJSON[i] + "' at " + i);
            return new JSONData(aJSON.Substring(start, i - start));
        }

        private static string ParseString(string aJSON, ref int i)
        {
            Expect(aJSON, ref i, '"');
            StringBuilder result = new StringBuilder();
            while (i < aJSON.Length && aJSON[i] != '"')
            {
                char c = aJSON[i++];
                if (c == '\\' && i < aJSON.Length)
                {
                    c = aJSON[i++];
                    // An escape not listed below, such as \" or \\ or \/, keeps the character
                    // after the backslash.
                    switch (c)
                    {
                        case 'b': c = '\b'; break;
                        case 'f': c = '\f'; break;
                        case 'n': c = '\n'; break;
                        case 'r': c = '\r'; break;
                        case 't': c = '\t'; break;
                        case 'u':
                            c = (char)Convert.ToInt32(aJSON.Substring(i, 4), 16);
                            i += 4;
                            break;
                    }
                }
                result.Append(c);
            }
            Expect(aJSON, ref i, '"');
            return result.ToString();
        }

        private static void Expect(string aJSON, ref int i, char c)
        {
            if (i >= aJSON.Length || aJSON[i] != c)
                throw new Exception("JSON Parse: '" + c + "' expected at " + i);
            i++;
        }

        private static void SkipWhite(string aJSON, ref int i)
        {
            while (i < aJSON.Length && char.IsWhiteSpace(aJSON[i]))
                i++;
        }
    }
    // End of JSONNode
}
