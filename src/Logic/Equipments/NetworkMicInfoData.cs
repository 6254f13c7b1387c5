using System.Collections.ObjectModel;

namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>The answer of the network microphone CGI: the microphones on the device's channels.</summary>
    public class NetworkMicInfoData
    {
        public NetworkMicInfoData(CatalogInfoCallCgiResult result, Collection<HdrInfoItem> items)
        {
            Result = result;
            Items = items;
        }

        public CatalogInfoCallCgiResult Result { get; set; }
        public Collection<HdrInfoItem> Items { get; private set; }
    }
}
