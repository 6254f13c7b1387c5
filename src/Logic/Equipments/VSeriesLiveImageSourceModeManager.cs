using Lorvolin.Bus.Asx.FW.Equipments;

namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>The V series cameras (model list "VSeries" of ModelList.xml), which take no authorization check.</summary>
    public class VSeriesLiveImageSourceModeManager
    {
        private static readonly VSeriesLiveImageSourceModeManager _instance = new VSeriesLiveImageSourceModeManager();

        private VSeriesLiveImageSourceModeManager()
        {
        }

        public static VSeriesLiveImageSourceModeManager Instance
        {
            get { return _instance; }
        }

        /// <summary>True when the model name contains a name of the V series; false for null.</summary>
        public bool ContainsVSeries(string modelName)
        {
            return ModelList.ContainsAny("VSeries", modelName);
        }
    }
}
