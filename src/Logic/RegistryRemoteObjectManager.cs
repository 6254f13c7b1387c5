using Lorvolin.Bus.Asx.Logic.RegistryRemoteObject;

namespace Lorvolin.Bus.Asx.Logic
{
    /// <summary>
    /// Hands out the registry object. In the product it is a remote object of the registry
    /// service; here it runs in-process on the same settings store (RegistryFolder). The class
    /// lies in Lorvolin.Bus.Asx.Logic because a global namespace of its name is imported elsewhere.
    /// </summary>
    public class RegistryRemoteObjectManager
    {
        private static readonly RegistryRemoteObjectManager _instance = new RegistryRemoteObjectManager();

        private readonly RegistryService _registry = new RegistryService();

        private RegistryRemoteObjectManager()
        {
        }

        public static RegistryRemoteObjectManager Instance
        {
            get { return _instance; }
        }

        /// <summary>The registry object (the callers name it ASDB, as on the ASDB manager).</summary>
        public RegistryService ASDB
        {
            get { return _registry; }
        }
    }
}
