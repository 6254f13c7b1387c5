/*
 * Keeps one key's values as strings in memory, guarded by a single lock that every read, write,
 * Save and Replace takes. Integers pass through the same strings as invariant-culture text, so
 * SetIntValue and GetIntValue round-trip whatever the machine's culture. Changes reach the file
 * only through Save, which hands the folder the current dictionary while the lock is held.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Lorvolin.Bus.Asx.FW.RegistryLib
{
    /// <summary>One key of the settings store. Set values are kept until Save writes them.</summary>
    public class RegistryKey
    {
        private readonly RegistryFolder _folder;
        private readonly object _lock = new object();
        private Dictionary<string, string> _values;

        internal RegistryKey(RegistryFolder folder, string name, Dictionary<string, string> values)
        {
            _folder = folder;
            Name = name;
            _values = values;
        }

        public string Name { get; private set; }

        /// <summary>The value of that name; KeyNotFoundException when the key has none.</summary>
        public string GetStringValue(string valueName)
        {
            lock (_lock)
            {
                string value;
                if (!_values.TryGetValue(valueName, out value))
                {
                    throw new KeyNotFoundException("No value " + valueName + " in key " + Name);
                }
                return value;
            }
        }

        public int GetIntValue(string valueName)
        {
            // A missing name throws KeyNotFoundException from GetStringValue; text that is not an
            // integer makes int.Parse throw.
            return int.Parse(GetStringValue(valueName), CultureInfo.InvariantCulture);
        }

        public void SetStringValue(string valueName, string value)
        {
            lock (_lock)
            {
                // A null value is stored as empty text, so GetStringValue never returns null for a
                // name set here.
                _values[valueName] = value ?? string.Empty;
            }
        }

        public void SetIntValue(string valueName, int value)
        {
            SetStringValue(valueName, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Writes the key's values to the store's file.</summary>
        public void Save()
        {
            lock (_lock)
            {
                _folder.Save(this, _values);
            }
        }

        internal void Replace(Dictionary<string, string> values)
        {
            lock (_lock)
            {
                _values = values;
            }
        }
    }
}
