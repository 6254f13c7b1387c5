/*
 * Bundles the answers of the separate catalog CGIs for one device, keeping each piece exactly as
 * the constructor received it; MacAddress and Version read through to GetInfoItem instead of
 * holding their own copies.
 */
using System.Collections.ObjectModel;

namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>The catalog information read from a device: what it is, its channels, summer time, terminals, nodes, microphones and failover.</summary>
    public class EquipmentCatalogInfo
    {
        /// <summary>
        /// The collection and arrays are stored as references, not copied, so changes a caller
        /// makes to them later show up here.
        /// </summary>
        public EquipmentCatalogInfo(GetInfoItem getInfoItem, Collection<HdrInfoItem> hdrInfoItems, SummerInfoItem summerInfoItem,
            long?[] terminalItems, long?[] terminalItemsOver64, ServerNodeInfoData serverNodeInfo,
            NetworkMicInfoData networkMicInfo, FailOverInfoData failOverInfo)
        {
            GetInfoItem = getInfoItem;
            HdrInfoItems = hdrInfoItems;
            SummerInfoItem = summerInfoItem;
            TerminalItems = terminalItems;
            TerminalItemsOver64 = terminalItemsOver64;
            ServerNodeInfo = serverNodeInfo;
            NetworkMicInfo = networkMicInfo;
            FailOverInfo = failOverInfo;
        }

        public GetInfoItem GetInfoItem { get; private set; }

        /// <summary>
        /// Read from GetInfoItem on every access, so a later change to the item's MacAddress shows
        /// here; GetInfoItem must not be null, or this throws NullReferenceException.
        /// </summary>
        public string MacAddress
        {
            get { return GetInfoItem.MacAddress; }
        }

        public string Version
        {
            get { return GetInfoItem.Version; }
        }

        public Collection<HdrInfoItem> HdrInfoItems { get; private set; }
        public SummerInfoItem SummerInfoItem { get; private set; }
        public long?[] TerminalItems { get; private set; }
        public long?[] TerminalItemsOver64 { get; private set; }
        public ServerNodeInfoData ServerNodeInfo { get; private set; }
        public NetworkMicInfoData NetworkMicInfo { get; private set; }

        /// <summary>Null when it was not read.</summary>
        public FailOverInfoData FailOverInfo { get; private set; }
    }
}
