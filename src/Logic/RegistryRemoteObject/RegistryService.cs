using Lorvolin.Bus.Asx.FW.RegistryLib;

namespace Lorvolin.Bus.Asx.Logic.RegistryRemoteObject
{
    /// <summary>Reads values of the settings store (RegistryFolder) by key and value name.</summary>
    public class RegistryService
    {
        /// <summary>The text of a value; KeyNotFoundException when the key has none.</summary>
        public string GetStringRegistry(string keyName, string valueName)
        {
            return RegistryFolder.Instance.GetKey(keyName).GetStringValue(valueName);
        }

        /// <summary>The integer of a value; KeyNotFoundException when the key has none.</summary>
        public int GetIntRegistry(string keyName, string valueName)
        {
            return RegistryFolder.Instance.GetKey(keyName).GetIntValue(valueName);
        }
    }
}
