namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>The answer of the GetInfo CGI: its result and, when the device answered, what it is.</summary>
    public class GetInfoData
    {
        public GetInfoData(CatalogInfoCallCgiResult result, GetInfoItem item)
        {
            Result = result;
            Item = item;
        }

        public CatalogInfoCallCgiResult Result { get; set; }

        /// <summary>The device's model information; null when the device did not answer.</summary>
        public GetInfoItem Item { get; private set; }

        /// <summary>The kind that the device reports itself as ("Recorder", "Camera"...); null when unknown.</summary>
        public string Kind { get; set; }
    }
}
