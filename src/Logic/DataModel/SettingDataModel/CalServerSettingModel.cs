namespace Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel
{
    /// <summary>How to reach the concurrent-access licence (CAL) server.</summary>
    public class CalServerSettingModel
    {
        public string IpAddress { get; set; }
        public int PortNo { get; set; }
        public bool IsProxy { get; set; }
        public string UserName { get; set; }
        /// <summary>The plain password.</summary>
        public string Password { get; set; }
    }
}
