using System.Collections.ObjectModel;

namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>The answer of the HDR information CGI: the channels of the device.</summary>
    public class HdrInfoData
    {
        public HdrInfoData(CatalogInfoCallCgiResult result, Collection<HdrInfoItem> items)
        {
            Result = result;
            Items = items;
        }

        public CatalogInfoCallCgiResult Result { get; set; }

        /// <summary>The channels in the order the device lists them.</summary>
        public Collection<HdrInfoItem> Items { get; private set; }
    }
}
