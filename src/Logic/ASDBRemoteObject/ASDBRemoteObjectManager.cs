namespace Lorvolin.Bus.Asx.Logic.ASDBRemoteObject
{
    /// <summary>
    /// Hands out the ASDB object. In the product it is a remote object of the ASDB service;
    /// here it runs in-process on the same asdb.db.
    /// </summary>
    public class ASDBRemoteObjectManager
    {
        private static readonly ASDBRemoteObjectManager _instance = new ASDBRemoteObjectManager();

        private readonly ASDBService _asdb = new ASDBService();

        private ASDBRemoteObjectManager()
        {
        }

        public static ASDBRemoteObjectManager Instance
        {
            get { return _instance; }
        }

        public ASDBService ASDB
        {
            get { return _asdb; }
        }
    }
}
