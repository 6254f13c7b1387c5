using System.Collections.Generic;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.Asx.Logic.Equipments;
using Lorvolin.Bus.Asx.Logic.Setting;

namespace Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel
{
    /// <summary>Turns what was read from a device into the equipment model that registers it.</summary>
    public class EquipmentSettingDataConvert
    {
        /// <summary>
        /// The device of the editor's list with the catalog information read from it, on the base
        /// of dbEquipment (the registered model for an update, a new one for an add, whose kind is
        /// then the editor's). The address and credentials come from the editor; model names,
        /// version and MAC address from the device. Unless connectionCheckOnly is set, the summer
        /// time, terminals, failover mode and the channels' cameras are taken over as well: a
        /// registered channel keeps its camera's settings, a new one reads its images from
        /// getTarget (EquipmentModel.Target: 1 recorder, 2 camera).
        /// </summary>
        public EquipmentSettingDataInfo eqModelToEqCatalogInfo(EquipmentSettingDataModel device, EquipmentCatalogInfo catalog,
            EquipmentCatalogSetting.EditType editType, int getTarget, EquipmentModel dbEquipment, bool connectionCheckOnly)
        {
            EquipmentModel equipment = dbEquipment;
            if (editType == EquipmentCatalogSetting.EditType.AddType)
            {
                equipment.EquipmentType = (int)device.EquipmentType;
            }
            equipment.CatalogName = catalog.GetInfoItem.CatalogName;
            equipment.DispCatalogName = catalog.GetInfoItem.DispCatalogName;
            equipment.VersionNo = catalog.Version;
            equipment.MacAddress = catalog.MacAddress;
            equipment.IPAddress = device.IpAddress;
            equipment.HttpPortNo = device.HttpPort;
            equipment.UseHttpFlag = device.ProxyFlag;
            equipment.SslFlag = device.SslFlag;
            equipment.EquipmentLoginId = device.UserName;
            equipment.EquipmentLoginPass = device.Password;
            equipment.Authentication = device.Authentication;
            if (!connectionCheckOnly)
            {
                SetPeriodsAndTerminals(equipment, catalog);
                if (catalog.FailOverInfo != null)
                {
                    equipment.FailoverMode = catalog.FailOverInfo.FailoverMode;
                }
                equipment.CameraList = Cameras(equipment, catalog, getTarget);
            }
            return new EquipmentSettingDataInfo
            {
                EquipmentType = device.EquipmentType,
                RecorderInfo = equipment,
                OnLineEquipmentId = device.OnLineEquipmentId,
            };
        }

        private static void SetPeriodsAndTerminals(EquipmentModel equipment, EquipmentCatalogInfo catalog)
        {
            for (int i = 0; catalog.SummerInfoItem != null && i < SummerInfoItem.PeriodCount; i++)
            {
                typeof(EquipmentModel).GetProperty("SummerOnDateTime" + (i + 1)).SetValue(equipment, catalog.SummerInfoItem.OnDateTime[i]);
                typeof(EquipmentModel).GetProperty("SummerOffDateTime" + (i + 1)).SetValue(equipment, catalog.SummerInfoItem.OffDateTime[i]);
            }
            SetTerminals(equipment, catalog.TerminalItems, "Camera164");
            SetTerminals(equipment, catalog.TerminalItemsOver64, "Camera65_128");
        }

        /// <summary>Terminal n (index n - 1) into the property Terminal{n}{suffix}.</summary>
        private static void SetTerminals(EquipmentModel equipment, long?[] cameraBits, string suffix)
        {
            for (int i = 0; i < cameraBits.Length; i++)
            {
                typeof(EquipmentModel).GetProperty("Terminal" + (i + 1) + suffix).SetValue(equipment, cameraBits[i]);
            }
        }

        private static SortedList<int, CameraModel> Cameras(EquipmentModel equipment, EquipmentCatalogInfo catalog, int getTarget)
        {
            SortedList<int, CameraModel> cameras = new SortedList<int, CameraModel>();
            foreach (HdrInfoItem item in catalog.HdrInfoItems)
            {
                CameraModel camera;
                if (!equipment.CameraList.TryGetValue(item.Channel, out camera))
                {
                    camera = new CameraModel { CameraName = item.CameraName, GetTarget = getTarget };
                }
                camera.ChannelId = item.Channel;
                camera.EquipmentId = equipment.EquipmentId;
                camera.CatalogName = item.CatalogName;
                camera.DispCatalogName = item.DispCatalogName;
                camera.VersionNo = item.Version;
                camera.IPAddress = item.IPAddress;
                camera.HttpPortNo = item.Port;
                camera.CameraLogId = item.UserId;
                camera.CameraLogPass = SecureStringConverter.Decode(item.Password);
                camera.Ssl = item.Ssl ? 1 : 0;
                camera.Authentication = item.Authentication;
                cameras.Add(item.Channel, camera);
            }
            return cameras;
        }
    }
}
