namespace Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel
{
    /// <summary>The log-on settings of the system (T_MSYSTEM_SETTING).</summary>
    public class BasicSettingModel
    {
        public bool LogOnAuthenticationFlag { get; set; }
        public int LogOnAuthenticationCount { get; set; }
    }
}
