namespace Lorvolin.Bus.Asx.FW.Equipments
{
    /// <summary>The fisheye camera models (model list "5MFishEyeCamera" of ModelList.xml).</summary>
    public class FishEyeCameraManager
    {
        private static readonly FishEyeCameraManager _instance = new FishEyeCameraManager();

        private FishEyeCameraManager()
        {
        }

        public static FishEyeCameraManager Instance
        {
            get { return _instance; }
        }

        /// <summary>True for a 5-megapixel fisheye model, whose capability cannot tell that it is one.</summary>
        public bool Is5mFisheyeCamera(string dispCatalogName)
        {
            return ModelList.ContainsAny("5MFishEyeCamera", dispCatalogName);
        }
    }
}
