/*
 * Keeps every setting as a string in a dictionary loaded once from the file, and writes the whole
 * dictionary back on each Set, under one lock that Get shares. The typed properties go through Get
 * and Set, which convert between the stored string and the property's type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace DORVIREN.MINDASuite.Core.Domain
{
    /// <summary>
    /// The application's settings, kept as name/value pairs in a JSON file so they survive a restart.
    /// </summary>
    public class MindaApplicationSettings
    {
        private readonly object _lock = new object();
        private readonly string _path;
        private readonly Dictionary<string, string> _values;

        public MindaApplicationSettings(string path)
        {
            _path = path;
            _values = File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path))
                : new Dictionary<string, string>();
        }

        protected T Get<T>(string name)
        {
            lock (_lock)
            {
                string value;
                // A missing name or a stored null gives default(T): false for
                // AcceptedTermsAndConditions, null for the string settings.
                if (!_values.TryGetValue(name, out value) || value == null)
                    return default(T);
                // Nullable types convert to their underlying type and enums parse by name; Set
                // stores ToString, so true is kept as "True" and comes back as true for bool or
                // bool?.
                var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                return (T)(type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type));
            }
        }

        protected void Set<T>(string name, T value)
        {
            lock (_lock)
            {
                _values[name] = value == null ? null : value.ToString();
                File.WriteAllText(_path, JsonConvert.SerializeObject(_values));
            }
        }

        public string Username { get { return Get<string>("Username"); } set { Set("Username", value); } }
        public string UserDisplayName { get { return Get<string>("UserDisplayName"); } set { Set("UserDisplayName", value); } }
        public bool AcceptedTermsAndConditions { get { return Get<bool>("AcceptedTermsAndConditions"); } set { Set("AcceptedTermsAndConditions", value); } }
    }
}
