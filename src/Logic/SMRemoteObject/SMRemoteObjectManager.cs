using Lorvolin.Bus.Asx.Logic.Setting;

namespace Lorvolin.Bus.Asx.Logic.SMRemoteObject
{
    /// <summary>
    /// Hands out the objects of the service manager. In the product they are remote objects of the
    /// service manager service; here they run in-process. Its DBMaintenance object stops and
    /// starts the services, the timeline service among them.
    /// </summary>
    public class SMRemoteObjectManager
    {
        private static readonly SMRemoteObjectManager _instance = new SMRemoteObjectManager();

        private readonly DatabaseMaintenance _dbMaintenance = new DatabaseMaintenance();

        private SMRemoteObjectManager()
        {
        }

        public static SMRemoteObjectManager Instance
        {
            get { return _instance; }
        }

        public DatabaseMaintenance DBMaintenance
        {
            get { return _dbMaintenance; }
        }
    }
}
