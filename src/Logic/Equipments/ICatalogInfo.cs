using Lorvolin.Bus.Asx.FW.CgiLib;

namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>
    /// The "CatalogInfo" command of an equipment type (EquipmentType.NewTypeCommand): reads a
    /// device's catalog information. No method returns null; a failure is in the Result.
    /// </summary>
    public interface ICatalogInfo
    {
        HdrInfoData GetHdrInfo(HttpConnection connection, string dispCatalogName, string catalogName, GetSecureInfoData secureInfo, string cameraName);
        SummerInfoData GetSummerInfo(HttpConnection connection);
        TerminalInfoData GetTerminalInfo(HttpConnection connection);
        ServerNodeInfoData GetNodeInfo(HttpConnection connection);
        NetworkMicInfoData GetNetworkMicInfo(HttpConnection connection, GetSecureInfoData secureInfo);
        FailOverInfoData GetFailOverInfo(HttpConnection connection);
    }
}
