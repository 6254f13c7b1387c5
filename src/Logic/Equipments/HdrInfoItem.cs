using System.Security;
using Lorvolin.Bus.Asx.FW.CgiLib;

namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>One channel of a device: the camera (or network microphone) on it and how to reach it.</summary>
    public class HdrInfoItem
    {
        public short Channel { get; set; }

        /// <summary>The model key the device gives the camera; "other" for a camera it does not know.</summary>
        public string CatalogName { get; set; }

        public string DispCatalogName { get; set; }
        public string Version { get; set; }
        public string CameraName { get; set; }
        public string IPAddress { get; set; }
        public int Port { get; set; }
        public string UserId { get; set; }
        public SecureString Password { get; set; }
        public bool Ssl { get; set; }
        public HttpConnection.AuthenticationType Authentication { get; set; }
    }
}
