// Stand-in for Prism.Core's Prism.Common.IParameters/ParametersBase: the named values passed to
// navigation targets and dialogs, also read from a "?a=1&b=2" query.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Prism.Common
{
    /// <summary>
    /// Unlike Prism's IParameters, this interface has no GetValues&lt;T&gt; for reading every value
    /// stored under a repeated key.
    /// </summary>
    public interface IParameters : IEnumerable<KeyValuePair<string, object>>
    {
        int Count { get; }

        IEnumerable<string> Keys { get; }

        void Add(string key, object value);

        bool ContainsKey(string key);

        T GetValue<T>(string key);

        bool TryGetValue<T>(string key, out T value);
    }

    public abstract class ParametersBase : IParameters
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        protected ParametersBase()
        {
        }

        protected ParametersBase(string query)
        {
            foreach (var pair in (query ?? "").TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split(new[] { '=' }, 2);
                Add(Uri.UnescapeDataString(parts[0]), parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : "");
            }
        }

        public object this[string key] => _entries.FirstOrDefault(e => e.Key == key).Value;

        public int Count => _entries.Count;

        public IEnumerable<string> Keys => _entries.Select(e => e.Key);

        public void Add(string key, object value)
        {
            _entries.Add(new KeyValuePair<string, object>(key, value));
        }

        public bool ContainsKey(string key)
        {
            return _entries.Any(e => e.Key == key);
        }

        public T GetValue<T>(string key)
        {
            return TryGetValue(key, out T value) ? value : default;
        }

        /// <summary>
        /// The first value under the key, converted to T when it is of another type (a query string
        /// value, for example).
        /// </summary>
        public bool TryGetValue<T>(string key, out T value)
        {
            value = default;
            if (!ContainsKey(key))
                return false;
            var raw = this[key];
            if (raw is T typed)
                value = typed;
            else if (raw != null)
            {
                var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                value = (T)(type.IsEnum ? Enum.Parse(type, raw.ToString()) : Convert.ChangeType(raw, type, CultureInfo.InvariantCulture));
            }
            return true;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
