using System.Collections.ObjectModel;

namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>The answer of the server node CGI: the addresses of the nodes of a server.</summary>
    public class ServerNodeInfoData
    {
        public ServerNodeInfoData(CatalogInfoCallCgiResult result, Collection<string> items)
        {
            Result = result;
            Items = items;
        }

        public CatalogInfoCallCgiResult Result { get; set; }
        public Collection<string> Items { get; private set; }
    }
}
