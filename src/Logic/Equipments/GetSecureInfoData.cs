using DataModel.DeviceEditorDataModel;

namespace Lorvolin.Bus.Asx.Logic.Equipments
{
    /// <summary>
    /// The secure (encrypted connection) information of a recorder, handed to the HDR and network
    /// microphone reads. The catalog reads of EquipmentCatalogSetting pass none.
    /// </summary>
    public class GetSecureInfoData
    {
        public GetSecureInfoData(SecureInfoData item)
        {
            Item = item;
        }

        public SecureInfoData Item { get; private set; }
    }
}
