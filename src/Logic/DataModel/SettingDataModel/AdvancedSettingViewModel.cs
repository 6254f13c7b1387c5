namespace Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel
{
    /// <summary>The advanced settings of a camera that is registered on a recorder.</summary>
    public class AdvancedSettingViewModel
    {
        /// <summary>How the camera's image is laid out on the recorder; the values are the recorder's numbers.</summary>
        public enum ImagePatternType
        {
        }
    }
}
