using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Reason.rsEngine.Utilities
{
    /// <summary>
    /// A small JSON tree over Newtonsoft.Json: JSON.Parse gives a JSONNode; node["key"] and
    /// node[index] give the child or null when it is missing; Value is a leaf's text; removing a
    /// child changes the tree, and ToString gives the tree's JSON text.
    /// </summary>
    public static class JSONUtils
    {
        /// <summary>The parsed document as a JSONNode, or null when the text is not JSON.</summary>
        public static object getRoot(string json)
        {
            return JSON.Parse(json);
        }

        public static class JSON
        {
            public static JSONNode Parse(string json)
            {
                return JSONNode.Parse(json);
            }
        }

        public class JSONNode
        {
            private readonly JToken token;

            private JSONNode(JToken token)
            {
                this.token = token;
            }

            private static JSONNode wrap(JToken token)
            {
                return token == null ? null : new JSONNode(token);
            }

            /// <summary>The parsed text, or null when it is not JSON.</summary>
            public static JSONNode Parse(string json)
            {
                if (string.IsNullOrWhiteSpace(json))
                {
                    return null;
                }
                try
                {
                    return wrap(JToken.Parse(json));
                }
                catch (JsonReaderException)
                {
                    return null;
                }
            }

            /// <summary>Setting an object's member adds or replaces it (a string becomes a text leaf).</summary>
            public JSONNode this[string key]
            {
                get
                {
                    JObject obj = token as JObject;
                    return obj == null ? null : wrap(obj[key]);
                }
                set
                {
                    JObject obj = token as JObject;
                    if (obj != null)
                    {
                        obj[key] = value == null ? JValue.CreateNull() : value.token;
                    }
                }
            }

            public static implicit operator JSONNode(string text)
            {
                return text == null ? null : new JSONNode(new JValue(text));
            }

            /// <summary>Appends the node to an array.</summary>
            public void Add(JSONNode node)
            {
                JArray array = token as JArray;
                if (array != null && node != null)
                {
                    array.Add(node.token);
                }
            }

            public JSONNode this[int index]
            {
                get
                {
                    JContainer container = token as JContainer;
                    if (container == null || index < 0 || index >= Count)
                    {
                        return null;
                    }
                    return wrap(token is JArray ? token[index] : ((JProperty)((JObject)token).Properties().ElementAtOrDefault(index)).Value);
                }
            }

            /// <summary>A leaf's text (true/false for booleans, invariant numbers); "" for null, objects and arrays.</summary>
            public string Value
            {
                get
                {
                    JValue value = token as JValue;
                    if (value == null || value.Value == null)
                    {
                        return "";
                    }
                    if (value.Value is bool)
                    {
                        return (bool)value.Value ? "true" : "false";
                    }
                    if (value.Value is DateTime)
                    {
                        return ((DateTime)value.Value).ToString("o", CultureInfo.InvariantCulture);
                    }
                    return Convert.ToString(value.Value, CultureInfo.InvariantCulture);
                }
            }

            public object Get()
            {
                return Value;
            }

            /// <summary>Elements of an array, values of an object.</summary>
            public IEnumerable<JSONNode> Childs
            {
                get
                {
                    if (token is JArray)
                    {
                        foreach (JToken child in (JArray)token)
                        {
                            yield return wrap(child);
                        }
                    }
                    else if (token is JObject)
                    {
                        foreach (JProperty property in ((JObject)token).Properties())
                        {
                            yield return wrap(property.Value);
                        }
                    }
                }
            }

            public int Count
            {
                get
                {
                    JContainer container = token as JContainer;
                    return container == null ? 0 : container.Count;
                }
            }

            /// <summary>Removes the child at the index; returns it, or null.</summary>
            public JSONNode Remove(int index)
            {
                JSONNode child = this[index];
                if (child != null)
                {
                    if (child.token.Parent is JProperty)
                    {
                        child.token.Parent.Remove();
                    }
                    else
                    {
                        child.token.Remove();
                    }
                }
                return child;
            }

            /// <summary>Removes the object's member of that name; returns it, or null.</summary>
            public JSONNode RemoveNode(string key)
            {
                JObject obj = token as JObject;
                JSONNode child = this[key];
                if (obj != null && child != null)
                {
                    obj.Remove(key);
                }
                return child;
            }

            public override string ToString()
            {
                return token.ToString(Formatting.None);
            }
        }
    }
}
