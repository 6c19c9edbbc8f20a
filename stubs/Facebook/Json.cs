// Stand-in for Facebook.JsonObject and Facebook.JsonArray of the Facebook C# SDK: the objects and
// lists a Graph answer is made of, read by key (result["data"]) or as dynamic members (response.id).
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;

namespace Facebook
{
    /// <summary>
    /// Dynamic member writes (obj.id = ...) throw in this stub, which has no TrySetMember; the
    /// SDK's JsonObject stores them under that key.
    /// </summary>
    public class JsonObject : DynamicObject, IDictionary<string, object>
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            return values.TryGetValue(binder.Name, out result);
        }

        public ICollection<string> Keys { get { return values.Keys; } }
        public ICollection<object> Values { get { return values.Values; } }
        public int Count { get { return values.Count; } }
        public bool IsReadOnly { get { return false; } }
        public void Add(string key, object value) { values.Add(key, value); }
        public bool ContainsKey(string key) { return values.ContainsKey(key); }
        public bool Remove(string key) { return values.Remove(key); }
        public bool TryGetValue(string key, out object value) { return values.TryGetValue(key, out value); }
        public void Add(KeyValuePair<string, object> item) { values.Add(item.Key, item.Value); }
        public void Clear() { values.Clear(); }
        public bool Contains(KeyValuePair<string, object> item) { return ((ICollection<KeyValuePair<string, object>>)values).Contains(item); }
        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) { ((ICollection<KeyValuePair<string, object>>)values).CopyTo(array, arrayIndex); }
        public bool Remove(KeyValuePair<string, object> item) { return ((ICollection<KeyValuePair<string, object>>)values).Remove(item); }
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() { return values.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return values.GetEnumerator(); }
    }

    public class JsonArray : List<object>
    {
    }
}
