namespace Lorvolin.Bus.Asx.FW.Equipments
{
    /// <summary>The camera models by function (model list "H265Camera" of ModelList.xml).</summary>
    public class CameraSettingManager
    {
        private static readonly CameraSettingManager _instance = new CameraSettingManager();

        private CameraSettingManager()
        {
        }

        public static CameraSettingManager Instance
        {
            get { return _instance; }
        }

        /// <summary>True for a model that sends H.265.</summary>
        public bool CheckH265Function(string dispCatalogName)
        {
            return ModelList.ContainsAny("H265Camera", dispCatalogName);
        }
    }
}
