using Lorvolin.Bus.Asx.FW.CgiLib;

namespace Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel
{
    /// <summary>One camera of a device (a row of T_MCAMERA).</summary>
    public class CameraModel
    {
        public int CameraId { get; set; }
        public string CameraName { get; set; }
        /// <summary>The channel of the camera on its device, from 1.</summary>
        public int ChannelId { get; set; }
        public int EquipmentId { get; set; }
        public string CatalogName { get; set; }
        public string DispCatalogName { get; set; }
        public int EncChannelId { get; set; }
        public string VersionNo { get; set; }
        public string CameraLogId { get; set; }
        /// <summary>The plain password; the database keeps it encrypted.</summary>
        public string CameraLogPass { get; set; }
        public string IPAddress { get; set; }
        public int HttpPortNo { get; set; }
        public int FtpPortNo { get; set; }
        /// <summary>An EquipmentModel.Target value.</summary>
        public int GetTarget { get; set; }
        public int PanTiltType { get; set; }
        public int TimeZone { get; set; }
        public int ResolutionType { get; set; }
        public float FrameRate { get; set; }
        public int CompressType { get; set; }
        public int AudioBitrate { get; set; }
        public int AudionInterval { get; set; }
        public int StreamType { get; set; }
        public int InternetModeType { get; set; }
        public int Ssl { get; set; }
        public int Cipher { get; set; }
        /// <summary>The plain cipher key; the database keeps it encrypted.</summary>
        public string CipherKey { get; set; }
        public int AutoTracking { get; set; }
        public int FourStreamMode { get; set; }
        public string FourStreamChName { get; set; }
        public int Mikami { get; set; }
        public int PCMOREnableFlag { get; set; }
        public int PCMORInitialLearn { get; set; }
        public int PCMORNormalLearn { get; set; }
        public int AllocID { get; set; }
        public HttpConnection.AuthenticationType Authentication { get; set; }
    }
}
