/*
 * Each public method passes a lambda to ExecEquipmentTrans. That method runs the lambda inside one
 * asdb.db transaction, with a fresh EquipmentSettingDataSet and T_MEQUIPMENT and T_MCAMERA
 * adapters bound to the transaction's connection, and turns any exception into a logged
 * BadCommonF. The read fills both tables whole and joins cameras to their equipment in memory. The
 * update loads one equipment and its cameras, copies the model in through SetMEquipmentRowValues
 * and SyncMCamera, numbers new camera rows, stamps times, and writes the equipment before the
 * cameras. The delete marks the loaded rows Deleted and writes the cameras first.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Lorvolin.Bus.Asx.FW.APLogLib;
using Lorvolin.Bus.Asx.FW.DBConnectionLib;
using Lorvolin.Bus.Asx.Logic.AsDB;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.Asx.Logic.Setting.EquipmentSettingDataSetTableAdapters;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    /// The public part of EquipmentSetting: reads, updates and deletes the registered equipment
    /// (T_MEQUIPMENT) with its cameras (T_MCAMERA) in asdb.db, each call in one transaction.
    /// </summary>
    public partial class EquipmentSetting
    {
        /// <summary>The work of one public call, inside its transaction, on the equipment DataSet and its adapters.</summary>
        private delegate void EquipmentTransWork(SQLiteDBConnection connection, EquipmentSettingDataSet dataSet, T_MEQUIPMENTTableAdapter equipmentAdapter, T_MCAMERATableAdapter cameraAdapter);

        /// <summary>Runs the work in one transaction of asdb.db; NORMAL, or BadCommonF (logged) when it throws.</summary>
        private static RetValue ExecEquipmentTrans(string methodName, EquipmentTransWork work)
        {
            try
            {
                // The DataSet and both adapters are created inside the callback from the
                // connection it receives. Every call therefore starts with empty tables, and all
                // adapter queries go through that same connection.
                SQLiteDBConnection.ExecTransCommand(connection => work(connection, new EquipmentSettingDataSet(),
                    new T_MEQUIPMENTTableAdapter(connection), new T_MCAMERATableAdapter(connection)), 0, 1000, false);
                return RetValue.NORMAL;
            }
            catch (Exception ex)
            {
                // methodName makes the log line name the public call, because the exception itself
                // is thrown from inside the lambda.
                APLog.Print(APLog.TRACE, APLog.LogLevel.Error, "EquipmentSetting." + methodName + "() " + ex);
                // Every failure maps to this one code, including the ArgumentException of
                // UpdateEquipmentInfo and a failing First; only the log tells them apart.
                return RetValue.BadCommonF;
            }
        }

        /// <summary>Reads every registered equipment with its cameras (CameraList, keyed by ChannelId).</summary>
        /// <returns>NORMAL, or BadCommonF when asdb.db cannot be read (the list is then empty)</returns>
        public RetValue GetEquipmentInfoAllList(out Collection<EquipmentModel> equipmentList)
        {
            // A local is filled because C# forbids a lambda from capturing an out or ref
            // parameter, so the lambda cannot assign equipmentList itself.
            Collection<EquipmentModel> list = new Collection<EquipmentModel>();
            RetValue result = ExecEquipmentTrans("GetEquipmentInfoAllList", (connection, dataSet, equipmentAdapter, cameraAdapter) =>
            {
                // Both tables are read whole and joined in memory rather than queried per
                // equipment. A camera row whose EQUIPMENT_ID names no equipment row is never
                // reached.
                equipmentAdapter.Fill(dataSet.T_MEQUIPMENT);
                cameraAdapter.Fill(dataSet.T_MCAMERA);
                foreach (EquipmentSettingDataSet.T_MEQUIPMENTRow eqRow in dataSet.T_MEQUIPMENT.Rows)
                {
                    EquipmentModel equipment = new EquipmentModel();
                    this.GetMEquipmentRowValues(eqRow, equipment);
                    // The filter is built as text from the ID, as in "EQUIPMENT_ID = 12". It
                    // matches the camera rows already loaded into the DataSet, without a further
                    // query.
                    foreach (DataRow row in dataSet.T_MCAMERA.Select("EQUIPMENT_ID = " + equipment.EquipmentId))
                    {
                        CameraModel camera = new CameraModel();
                        // Select returns plain DataRow objects, hence the cast back to the typed
                        // row.
                        this.GetMCameraRowValues((EquipmentSettingDataSet.T_MCAMERARow)row, camera);
                        equipment.CameraList[camera.ChannelId] = camera;
                    }
                    // Each equipment is added after its cameras, and the list follows the order in
                    // which the equipment rows were filled.
                    list.Add(equipment);
                }
            });
            // The filled list is passed out only on NORMAL, so a failure midway never returns part
            // of the equipment.
            equipmentList = (result == RetValue.NORMAL) ? list : new Collection<EquipmentModel>();
            return result;
        }

        /// <summary>
        /// Writes the equipment's row and merges its CameraList into its camera rows (SyncMCamera):
        /// new cameras get IDs from the Equip numbering and the time of the call, and the model
        /// comes back with them.
        /// </summary>
        /// <returns>NORMAL, or BadCommonF when the equipment is not registered or asdb.db cannot be written</returns>
        public RetValue UpdateEquipmentInfo(ref EquipmentModel equipment)
        {
            // As in the read, the ref parameter cannot be captured by the lambda. The lambda works
            // on this local instead, which refers to the caller's object.
            EquipmentModel model = equipment;
            RetValue result = ExecEquipmentTrans("UpdateEquipmentInfo", (connection, dataSet, equipmentAdapter, cameraAdapter) =>
            {
                // FillByEQUIPMENT_ID returns the number of rows it loaded. A result of 0 means no
                // such equipment, and the thrown exception ends the call as BadCommonF before
                // anything is written.
                if (equipmentAdapter.FillByEQUIPMENT_ID(dataSet.T_MEQUIPMENT, model.EquipmentId) == 0)
                {
                    throw new ArgumentException("Equipment " + model.EquipmentId + " is not registered");
                }
                // The first loaded row is taken as the equipment's row. Assigning its fields marks
                // it Modified, so the later Update writes it.
                this.SetMEquipmentRowValues(dataSet.T_MEQUIPMENT[0], model);
                // Cameras are loaded before SyncMCamera so that it works on this equipment's
                // stored rows. The loop below relies on new cameras being left as Added rows.
                cameraAdapter.FillByEQUIPMENT_ID(dataSet.T_MCAMERA, model.EquipmentId);
                this.SyncMCamera(dataSet.T_MCAMERA, model);

                // A single time is used for the whole call, so a new row gets equal INS and UPD
                // values and every row saved together carries the same UPD value.
                DateTime now = DateTime.Now;
                foreach (EquipmentSettingDataSet.T_MCAMERARow cmRow in dataSet.T_MCAMERA.Rows)
                {
                    if (cmRow.RowState == DataRowState.Added)
                    {
                        // SyncMCamera gave the row and its camera the same temporary negative ID.
                        int cameraId = DBCommon.GetNextId(connection, UniqueIdNumberingTable.Equip);
                        // The model's camera is updated first, while cmRow.CAMERA_ID still holds
                        // the temporary ID used to find it; swapping these two lines would leave
                        // First with no match. Example: a row and a camera both at -1 become the
                        // next number, say 42.
                        model.CameraList.Values.First(camera => camera.CameraId == cmRow.CAMERA_ID).CameraId = cameraId;
                        cmRow.CAMERA_ID = cameraId;
                        // INS_DATETIME is set only here, so rows that already existed keep their
                        // stored insert time.
                        cmRow.INS_DATETIME = now;
                    }
                    // ADO.NET does not allow setting fields of a Deleted row, so rows that
                    // SyncMCamera marked Deleted are skipped. Added rows pass this test and also
                    // get UPD_DATETIME.
                    if (cmRow.RowState != DataRowState.Deleted)
                    {
                        // This assignment marks every other loaded row Modified, so all cameras of
                        // the equipment are written even when their values did not change.
                        cmRow.UPD_DATETIME = now;
                    }
                }
                // Update sends only rows whose RowState shows a change: first the equipment row,
                // then the camera inserts, updates and deletes.
                equipmentAdapter.Update(dataSet.T_MEQUIPMENT);
                cameraAdapter.Update(dataSet.T_MCAMERA);
            });
            // model and equipment refer to the same object, so this keeps the reference unchanged.
            // The new camera IDs set inside the lambda are already in it.
            equipment = model;
            return result;
        }

        /// <summary>Deletes the equipment's row and the rows of its cameras.</summary>
        /// <returns>NORMAL, or BadCommonF when asdb.db cannot be written</returns>
        public RetValue DeleteEquipmentInfo(EquipmentModel equipment)
        {
            return ExecEquipmentTrans("DeleteEquipmentInfo", (connection, dataSet, equipmentAdapter, cameraAdapter) =>
            {
                // An EquipmentId that is not registered loads no rows, so nothing is deleted and
                // the call still returns NORMAL.
                equipmentAdapter.FillByEQUIPMENT_ID(dataSet.T_MEQUIPMENT, equipment.EquipmentId);
                cameraAdapter.FillByEQUIPMENT_ID(dataSet.T_MCAMERA, equipment.EquipmentId);
                // Walks every table of the DataSet. Only the two filled tables hold rows, because
                // the DataSet was created empty for this call.
                foreach (DataTable table in dataSet.Tables)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        // Delete on a loaded row only marks it Deleted and leaves it in Rows, so
                        // the foreach is not disturbed. The row goes away once Update writes it.
                        row.Delete();
                    }
                }
                // Cameras are deleted before the equipment row they name, which is the reverse of
                // the order in UpdateEquipmentInfo.
                cameraAdapter.Update(dataSet.T_MCAMERA);
                equipmentAdapter.Update(dataSet.T_MEQUIPMENT);
            });
        }

        /// <summary>
        /// Writes the model into a T_MEQUIPMENT row by the rules of SetOffLineEquipmentRowValues: a
        /// non-empty password is stored encrypted, an unset summer time as 0001-01-02 and an unset
        /// terminal camera mask as null. The masks keep all 64 bits.
        /// </summary>
        private void SetMEquipmentRowValues(EquipmentSettingDataSet.T_MEQUIPMENTRow eqRow, EquipmentModel equipment)
        {
            // A null or empty password skips StringToTDes and reaches EQUIPMENT_LOGIN_PASS
            // unchanged, null included.
            string equipLogPass = equipment.EquipmentLoginPass;
            if (!string.IsNullOrEmpty(equipment.EquipmentLoginPass))
            {
                DBCommon.StringToTDes(equipment.EquipmentLoginPass, out equipLogPass);
            }
            // DateTime.MinValue plus one day, computed once and used for all twenty summer time
            // bounds.
            DateTime baseDate = DateTime.MinValue + new TimeSpan(1, 0, 0, 0);

            // The key is written back with the model's value, which is the same ID the row was
            // loaded by.
            eqRow.EQUIPMENT_ID = equipment.EquipmentId;
            eqRow.CATALOG_NAME = equipment.CatalogName;
            eqRow.DISP_CATALOG_NAME = equipment.DispCatalogName;
            eqRow.VERSION_NO = equipment.VersionNo;
            eqRow.EQUIPMENT_NAME = equipment.EquipmentName;
            // Casting to byte keeps only the low 8 bits in the default unchecked context, so these
            // values must lie between 0 and 255 to be stored as they are.
            eqRow.EQUIPMENT_TYPE = (byte)equipment.EquipmentType;
            eqRow.IP_ADDRESS = equipment.IPAddress;
            eqRow.HTTP_PORT_NO = equipment.HttpPortNo;
            eqRow.FTP_PORT_NO = equipment.FtpPortNo;
            eqRow.MAC_ADDRESS = equipment.MacAddress;
            eqRow.TIME_ZONE = equipment.TimeZone;
            eqRow.TIME_ZONE_TYPE = (byte)equipment.TimeZoneType;
            // Each of the ten on/off pairs is defaulted bound by bound. A pair with only one date
            // set stores one real date and one marker.
            eqRow.SUMMER_ON_DATETIME1 = equipment.SummerOnDateTime1 ?? baseDate;
            eqRow.SUMMER_OFF_DATETIME1 = equipment.SummerOffDateTime1 ?? baseDate;
            eqRow.SUMMER_ON_DATETIME2 = equipment.SummerOnDateTime2 ?? baseDate;
            eqRow.SUMMER_OFF_DATETIME2 = equipment.SummerOffDateTime2 ?? baseDate;
            eqRow.SUMMER_ON_DATETIME3 = equipment.SummerOnDateTime3 ?? baseDate;
            eqRow.SUMMER_OFF_DATETIME3 = equipment.SummerOffDateTime3 ?? baseDate;
            eqRow.SUMMER_ON_DATETIME4 = equipment.SummerOnDateTime4 ?? baseDate;
            eqRow.SUMMER_OFF_DATETIME4 = equipment.SummerOffDateTime4 ?? baseDate;
            eqRow.SUMMER_ON_DATETIME5 = equipment.SummerOnDateTime5 ?? baseDate;
            eqRow.SUMMER_OFF_DATETIME5 = equipment.SummerOffDateTime5 ?? baseDate;
            eqRow.SUMMER_ON_DATETIME6 = equipment.SummerOnDateTime6 ?? baseDate;
            eqRow.SUMMER_OFF_DATETIME6 = equipment.SummerOffDateTime6 ?? baseDate;
            eqRow.SUMMER_ON_DATETIME7 = equipment.SummerOnDateTime7 ?? baseDate;
            eqRow.SUMMER_OFF_DATETIME7 = equipment.SummerOffDateTime7 ?? baseDate;
            eqRow.SUMMER_ON_DATETIME8 = equipment.SummerOnDateTime8 ?? baseDate;
            eqRow.SUMMER_OFF_DATETIME8 = equipment.SummerOffDateTime8 ?? baseDate;
            eqRow.SUMMER_ON_DATETIME9 = equipment.SummerOnDateTime9 ?? baseDate;
            eqRow.SUMMER_OFF_DATETIME9 = equipment.SummerOffDateTime9 ?? baseDate;
            eqRow.SUMMER_ON_DATETIME10 = equipment.SummerOnDateTime10 ?? baseDate;
            eqRow.SUMMER_OFF_DATETIME10 = equipment.SummerOffDateTime10 ?? baseDate;
            eqRow.USE_HTTP_FLG = equipment.UseHttpFlag;
            eqRow.USE_FTP_FLG = equipment.UseFtpFlag;
            eqRow.SSL_FLG = equipment.SslFlag;
            eqRow.LIVE_RESOLUTION_SCREEN1 = (byte)equipment.LiveResolutionScreen1;
            eqRow.LIVE_RESOLUTION_SCREEN4 = (byte)equipment.LiveResolutionScreen4;
            // An absent mask is written as DBNull through SetTERMINAL1_CAM1_64Null, because null
            // cannot be assigned to the typed value property. The same pattern repeats for each of
            // the 32 terminals.
            if (equipment.Terminal1Camera164.HasValue) { eqRow.TERMINAL1_CAM1_64 = equipment.Terminal1Camera164.Value; } else { eqRow.SetTERMINAL1_CAM1_64Null(); }
            if (equipment.Terminal2Camera164.HasValue) { eqRow.TERMINAL2_CAM1_64 = equipment.Terminal2Camera164.Value; } else { eqRow.SetTERMINAL2_CAM1_64Null(); }
            if (equipment.Terminal3Camera164.HasValue) { eqRow.TERMINAL3_CAM1_64 = equipment.Terminal3Camera164.Value; } else { eqRow.SetTERMINAL3_CAM1_64Null(); }
            if (equipment.Terminal4Camera164.HasValue) { eqRow.TERMINAL4_CAM1_64 = equipment.Terminal4Camera164.Value; } else { eqRow.SetTERMINAL4_CAM1_64Null(); }
            if (equipment.Terminal5Camera164.HasValue) { eqRow.TERMINAL5_CAM1_64 = equipment.Terminal5Camera164.Value; } else { eqRow.SetTERMINAL5_CAM1_64Null(); }
            if (equipment.Terminal6Camera164.HasValue) { eqRow.TERMINAL6_CAM1_64 = equipment.Terminal6Camera164.Value; } else { eqRow.SetTERMINAL6_CAM1_64Null(); }
            if (equipment.Terminal7Camera164.HasValue) { eqRow.TERMINAL7_CAM1_64 = equipment.Terminal7Camera164.Value; } else { eqRow.SetTERMINAL7_CAM1_64Null(); }
            if (equipment.Terminal8Camera164.HasValue) { eqRow.TERMINAL8_CAM1_64 = equipment.Terminal8Camera164.Value; } else { eqRow.SetTERMINAL8_CAM1_64Null(); }
            if (equipment.Terminal9Camera164.HasValue) { eqRow.TERMINAL9_CAM1_64 = equipment.Terminal9Camera164.Value; } else { eqRow.SetTERMINAL9_CAM1_64Null(); }
            if (equipment.Terminal10Camera164.HasValue) { eqRow.TERMINAL10_CAM1_64 = equipment.Terminal10Camera164.Value; } else { eqRow.SetTERMINAL10_CAM1_64Null(); }
            if (equipment.Terminal11Camera164.HasValue) { eqRow.TERMINAL11_CAM1_64 = equipment.Terminal11Camera164.Value; } else { eqRow.SetTERMINAL11_CAM1_64Null(); }
            if (equipment.Terminal12Camera164.HasValue) { eqRow.TERMINAL12_CAM1_64 = equipment.Terminal12Camera164.Value; } else { eqRow.SetTERMINAL12_CAM1_64Null(); }
            if (equipment.Terminal13Camera164.HasValue) { eqRow.TERMINAL13_CAM1_64 = equipment.Terminal13Camera164.Value; } else { eqRow.SetTERMINAL13_CAM1_64Null(); }
            if (equipment.Terminal14Camera164.HasValue) { eqRow.TERMINAL14_CAM1_64 = equipment.Terminal14Camera164.Value; } else { eqRow.SetTERMINAL14_CAM1_64Null(); }
            if (equipment.Terminal15Camera164.HasValue) { eqRow.TERMINAL15_CAM1_64 = equipment.Terminal15Camera164.Value; } else { eqRow.SetTERMINAL15_CAM1_64Null(); }
            if (equipment.Terminal16Camera164.HasValue) { eqRow.TERMINAL16_CAM1_64 = equipment.Terminal16Camera164.Value; } else { eqRow.SetTERMINAL16_CAM1_64Null(); }
            if (equipment.Terminal17Camera164.HasValue) { eqRow.TERMINAL17_CAM1_64 = equipment.Terminal17Camera164.Value; } else { eqRow.SetTERMINAL17_CAM1_64Null(); }
            if (equipment.Terminal18Camera164.HasValue) { eqRow.TERMINAL18_CAM1_64 = equipment.Terminal18Camera164.Value; } else { eqRow.SetTERMINAL18_CAM1_64Null(); }
            if (equipment.Terminal19Camera164.HasValue) { eqRow.TERMINAL19_CAM1_64 = equipment.Terminal19Camera164.Value; } else { eqRow.SetTERMINAL19_CAM1_64Null(); }
            if (equipment.Terminal20Camera164.HasValue) { eqRow.TERMINAL20_CAM1_64 = equipment.Terminal20Camera164.Value; } else { eqRow.SetTERMINAL20_CAM1_64Null(); }
            if (equipment.Terminal21Camera164.HasValue) { eqRow.TERMINAL21_CAM1_64 = equipment.Terminal21Camera164.Value; } else { eqRow.SetTERMINAL21_CAM1_64Null(); }
            if (equipment.Terminal22Camera164.HasValue) { eqRow.TERMINAL22_CAM1_64 = equipment.Terminal22Camera164.Value; } else { eqRow.SetTERMINAL22_CAM1_64Null(); }
            if (equipment.Terminal23Camera164.HasValue) { eqRow.TERMINAL23_CAM1_64 = equipment.Terminal23Camera164.Value; } else { eqRow.SetTERMINAL23_CAM1_64Null(); }
            if (equipment.Terminal24Camera164.HasValue) { eqRow.TERMINAL24_CAM1_64 = equipment.Terminal24Camera164.Value; } else { eqRow.SetTERMINAL24_CAM1_64Null(); }
            if (equipment.Terminal25Camera164.HasValue) { eqRow.TERMINAL25_CAM1_64 = equipment.Terminal25Camera164.Value; } else { eqRow.SetTERMINAL25_CAM1_64Null(); }
            if (equipment.Terminal26Camera164.HasValue) { eqRow.TERMINAL26_CAM1_64 = equipment.Terminal26Camera164.Value; } else { eqRow.SetTERMINAL26_CAM1_64Null(); }
            if (equipment.Terminal27Camera164.HasValue) { eqRow.TERMINAL27_CAM1_64 = equipment.Terminal27Camera164.Value; } else { eqRow.SetTERMINAL27_CAM1_64Null(); }
            if (equipment.Terminal28Camera164.HasValue) { eqRow.TERMINAL28_CAM1_64 = equipment.Terminal28Camera164.Value; } else { eqRow.SetTERMINAL28_CAM1_64Null(); }
            if (equipment.Terminal29Camera164.HasValue) { eqRow.TERMINAL29_CAM1_64 = equipment.Terminal29Camera164.Value; } else { eqRow.SetTERMINAL29_CAM1_64Null(); }
            if (equipment.Terminal30Camera164.HasValue) { eqRow.TERMINAL30_CAM1_64 = equipment.Terminal30Camera164.Value; } else { eqRow.SetTERMINAL30_CAM1_64Null(); }
            if (equipment.Terminal31Camera164.HasValue) { eqRow.TERMINAL31_CAM1_64 = equipment.Terminal31Camera164.Value; } else { eqRow.SetTERMINAL31_CAM1_64Null(); }
            if (equipment.Terminal32Camera164.HasValue) { eqRow.TERMINAL32_CAM1_64 = equipment.Terminal32Camera164.Value; } else { eqRow.SetTERMINAL32_CAM1_64Null(); }
            // The second mask of each terminal follows the same null rule as the first.
            if (equipment.Terminal1Camera65_128.HasValue) { eqRow.TERMINAL1_CAM65_128 = equipment.Terminal1Camera65_128.Value; } else { eqRow.SetTERMINAL1_CAM65_128Null(); }
            if (equipment.Terminal2Camera65_128.HasValue) { eqRow.TERMINAL2_CAM65_128 = equipment.Terminal2Camera65_128.Value; } else { eqRow.SetTERMINAL2_CAM65_128Null(); }
            if (equipment.Terminal3Camera65_128.HasValue) { eqRow.TERMINAL3_CAM65_128 = equipment.Terminal3Camera65_128.Value; } else { eqRow.SetTERMINAL3_CAM65_128Null(); }
            if (equipment.Terminal4Camera65_128.HasValue) { eqRow.TERMINAL4_CAM65_128 = equipment.Terminal4Camera65_128.Value; } else { eqRow.SetTERMINAL4_CAM65_128Null(); }
            if (equipment.Terminal5Camera65_128.HasValue) { eqRow.TERMINAL5_CAM65_128 = equipment.Terminal5Camera65_128.Value; } else { eqRow.SetTERMINAL5_CAM65_128Null(); }
            if (equipment.Terminal6Camera65_128.HasValue) { eqRow.TERMINAL6_CAM65_128 = equipment.Terminal6Camera65_128.Value; } else { eqRow.SetTERMINAL6_CAM65_128Null(); }
            if (equipment.Terminal7Camera65_128.HasValue) { eqRow.TERMINAL7_CAM65_128 = equipment.Terminal7Camera65_128.Value; } else { eqRow.SetTERMINAL7_CAM65_128Null(); }
            if (equipment.Terminal8Camera65_128.HasValue) { eqRow.TERMINAL8_CAM65_128 = equipment.Terminal8Camera65_128.Value; } else { eqRow.SetTERMINAL8_CAM65_128Null(); }
            if (equipment.Terminal9Camera65_128.HasValue) { eqRow.TERMINAL9_CAM65_128 = equipment.Terminal9Camera65_128.Value; } else { eqRow.SetTERMINAL9_CAM65_128Null(); }
            if (equipment.Terminal10Camera65_128.HasValue) { eqRow.TERMINAL10_CAM65_128 = equipment.Terminal10Camera65_128.Value; } else { eqRow.SetTERMINAL10_CAM65_128Null(); }
            if (equipment.Terminal11Camera65_128.HasValue) { eqRow.TERMINAL11_CAM65_128 = equipment.Terminal11Camera65_128.Value; } else { eqRow.SetTERMINAL11_CAM65_128Null(); }
            if (equipment.Terminal12Camera65_128.HasValue) { eqRow.TERMINAL12_CAM65_128 = equipment.Terminal12Camera65_128.Value; } else { eqRow.SetTERMINAL12_CAM65_128Null(); }
            if (equipment.Terminal13Camera65_128.HasValue) { eqRow.TERMINAL13_CAM65_128 = equipment.Terminal13Camera65_128.Value; } else { eqRow.SetTERMINAL13_CAM65_128Null(); }
            if (equipment.Terminal14Camera65_128.HasValue) { eqRow.TERMINAL14_CAM65_128 = equipment.Terminal14Camera65_128.Value; } else { eqRow.SetTERMINAL14_CAM65_128Null(); }
            if (equipment.Terminal15Camera65_128.HasValue) { eqRow.TERMINAL15_CAM65_128 = equipment.Terminal15Camera65_128.Value; } else { eqRow.SetTERMINAL15_CAM65_128Null(); }
            if (equipment.Terminal16Camera65_128.HasValue) { eqRow.TERMINAL16_CAM65_128 = equipment.Terminal16Camera65_128.Value; } else { eqRow.SetTERMINAL16_CAM65_128Null(); }
            if (equipment.Terminal17Camera65_128.HasValue) { eqRow.TERMINAL17_CAM65_128 = equipment.Terminal17Camera65_128.Value; } else { eqRow.SetTERMINAL17_CAM65_128Null(); }
            if (equipment.Terminal18Camera65_128.HasValue) { eqRow.TERMINAL18_CAM65_128 = equipment.Terminal18Camera65_128.Value; } else { eqRow.SetTERMINAL18_CAM65_128Null(); }
            if (equipment.Terminal19Camera65_128.HasValue) { eqRow.TERMINAL19_CAM65_128 = equipment.Terminal19Camera65_128.Value; } else { eqRow.SetTERMINAL19_CAM65_128Null(); }
            if (equipment.Terminal20Camera65_128.HasValue) { eqRow.TERMINAL20_CAM65_128 = equipment.Terminal20Camera65_128.Value; } else { eqRow.SetTERMINAL20_CAM65_128Null(); }
            if (equipment.Terminal21Camera65_128.HasValue) { eqRow.TERMINAL21_CAM65_128 = equipment.Terminal21Camera65_128.Value; } else { eqRow.SetTERMINAL21_CAM65_128Null(); }
            if (equipment.Terminal22Camera65_128.HasValue) { eqRow.TERMINAL22_CAM65_128 = equipment.Terminal22Camera65_128.Value; } else { eqRow.SetTERMINAL22_CAM65_128Null(); }
            if (equipment.Terminal23Camera65_128.HasValue) { eqRow.TERMINAL23_CAM65_128 = equipment.Terminal23Camera65_128.Value; } else { eqRow.SetTERMINAL23_CAM65_128Null(); }
            if (equipment.Terminal24Camera65_128.HasValue) { eqRow.TERMINAL24_CAM65_128 = equipment.Terminal24Camera65_128.Value; } else { eqRow.SetTERMINAL24_CAM65_128Null(); }
            if (equipment.Terminal25Camera65_128.HasValue) { eqRow.TERMINAL25_CAM65_128 = equipment.Terminal25Camera65_128.Value; } else { eqRow.SetTERMINAL25_CAM65_128Null(); }
            if (equipment.Terminal26Camera65_128.HasValue) { eqRow.TERMINAL26_CAM65_128 = equipment.Terminal26Camera65_128.Value; } else { eqRow.SetTERMINAL26_CAM65_128Null(); }
            if (equipment.Terminal27Camera65_128.HasValue) { eqRow.TERMINAL27_CAM65_128 = equipment.Terminal27Camera65_128.Value; } else { eqRow.SetTERMINAL27_CAM65_128Null(); }
            if (equipment.Terminal28Camera65_128.HasValue) { eqRow.TERMINAL28_CAM65_128 = equipment.Terminal28Camera65_128.Value; } else { eqRow.SetTERMINAL28_CAM65_128Null(); }
            if (equipment.Terminal29Camera65_128.HasValue) { eqRow.TERMINAL29_CAM65_128 = equipment.Terminal29Camera65_128.Value; } else { eqRow.SetTERMINAL29_CAM65_128Null(); }
            if (equipment.Terminal30Camera65_128.HasValue) { eqRow.TERMINAL30_CAM65_128 = equipment.Terminal30Camera65_128.Value; } else { eqRow.SetTERMINAL30_CAM65_128Null(); }
            if (equipment.Terminal31Camera65_128.HasValue) { eqRow.TERMINAL31_CAM65_128 = equipment.Terminal31Camera65_128.Value; } else { eqRow.SetTERMINAL31_CAM65_128Null(); }
            if (equipment.Terminal32Camera65_128.HasValue) { eqRow.TERMINAL32_CAM65_128 = equipment.Terminal32Camera65_128.Value; } else { eqRow.SetTERMINAL32_CAM65_128Null(); }
            eqRow.EQUIPMENT_LOGIN_ID = equipment.EquipmentLoginId;
            // Holds either the StringToTDes output or the unchanged null or empty value from
            // above.
            eqRow.EQUIPMENT_LOGIN_PASS = equipLogPass;
            eqRow.AUTO_TRACKING = (byte)equipment.AutoTracking;
            eqRow.FOUR_STREAM_MODE = equipment.FourStreamMode;
            eqRow.TIME_ZONE_AREA = equipment.TimeZoneArea;
            eqRow.TIME_SYNC = equipment.TimeSync;
            eqRow.FAILOVER_MODE = equipment.FailoverMode;
            eqRow.AUTHENTICATION = (byte)equipment.Authentication;
        }
    }
}
