/*
 * Copies one row of the offline-equipment settings table into an EquipmentModel, as part of the
 * partial class EquipmentSetting. The helper first resolves the login password, then writes each
 * mapped column onto the caller's model in place and returns nothing. Columns the typed row can
 * hold as DBNull become nullable model values through their generated Is…Null checks, while the
 * other columns are read directly. The method touches no field of the class, so all of its state
 * lives in its two arguments and it needs no setup or call order.
 */
using System;
using Lorvolin.Bus.Asx.Logic.AsDB;
using Lorvolin.HcNet.VSM.FW;
using static Lorvolin.Bus.Asx.FW.CgiLib.HttpConnection;

using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    public partial class EquipmentSetting
    {
        /// <summary>
        /// Fills equipment from eqRow by overwriting its properties, so the model is changed rather
        /// than replaced, and the caller creates and keeps both objects. A null eqRow makes both
        /// the try and the catch below throw, so a NullReferenceException leaves the method, and a
        /// null equipment throws at the first assignment. If an exception occurs partway through
        /// the mapping, the model keeps the properties already written.
        /// </summary>
        private void GetMOffLineEquipmentRowValues(OffLineEquipmentSettingDataSet.T_MOFFLINE_EQUIPMENTRow eqRow, EquipmentModel equipment)
        {
            // Holds the password value chosen below. It is settled before any model property is
            // set but is only written to the model near the end, at EquipmentLoginPass.
            string eqLoginPass = null;

            // The stored password first goes through DBCommon.TDesToString. The bare catch takes
            // any exception from that call, so a value the call cannot handle does not stop the
            // mapping, and the column is then copied without conversion. The second read in the
            // catch is not guarded, so an exception raised there leaves the method.
            try
            {
                //パスワード取得
                DBCommon.TDesToString(eqRow.EQUIPMENT_LOGIN_PASS, out eqLoginPass);
            }
            catch
            {
                //DB項目未設定対応
                eqLoginPass = eqRow.EQUIPMENT_LOGIN_PASS;
            }

            // The identity, network and flag columns from here to SslFlag are read without an
            // Is…Null check, so each must hold a value. A DBNull in one of them makes its
            // generated typed accessor throw StrongTypingException, and the mapping stops at that
            // line.
            equipment.EquipmentId = eqRow.EQUIPMENT_ID;
            equipment.CatalogName = eqRow.CATALOG_NAME;
            equipment.DispCatalogName = eqRow.DISP_CATALOG_NAME;
            equipment.VersionNo = eqRow.VERSION_NO;
            equipment.EquipmentName = eqRow.EQUIPMENT_NAME;
            // The row value is converted to the model's int property with an explicit cast. The
            // same pattern is used for TimeZoneType, both live-resolution screens and
            // AutoTracking.
            equipment.EquipmentType = (int)eqRow.EQUIPMENT_TYPE;
            equipment.IPAddress = eqRow.IP_ADDRESS;
            equipment.HttpPortNo = eqRow.HTTP_PORT_NO;
            equipment.FtpPortNo = eqRow.FTP_PORT_NO;
            equipment.MacAddress = eqRow.MAC_ADDRESS;
            equipment.TimeZone = eqRow.TIME_ZONE;
            equipment.TimeZoneType = (int)eqRow.TIME_ZONE_TYPE;
            // Ten on/off pairs follow, and each column is checked on its own, so an on date can be
            // set while its off date stays null, and the other way round. The (null as DateTime?)
            // gives the null branch the type DateTime?, so the conditional can combine it with the
            // DateTime from the row; a bare null has no type to combine with DateTime.
            equipment.SummerOnDateTime1 = eqRow.IsSUMMER_ON_DATETIME1Null() ? (null as DateTime?) : eqRow.SUMMER_ON_DATETIME1;
            equipment.SummerOffDateTime1 = eqRow.IsSUMMER_OFF_DATETIME1Null() ? (null as DateTime?) : eqRow.SUMMER_OFF_DATETIME1;
            equipment.SummerOnDateTime2 = eqRow.IsSUMMER_ON_DATETIME2Null() ? (null as DateTime?) : eqRow.SUMMER_ON_DATETIME2;
            equipment.SummerOffDateTime2 = eqRow.IsSUMMER_OFF_DATETIME2Null() ? (null as DateTime?) : eqRow.SUMMER_OFF_DATETIME2;
            equipment.SummerOnDateTime3 = eqRow.IsSUMMER_ON_DATETIME3Null() ? (null as DateTime?) : eqRow.SUMMER_ON_DATETIME3;
            equipment.SummerOffDateTime3 = eqRow.IsSUMMER_OFF_DATETIME3Null() ? (null as DateTime?) : eqRow.SUMMER_OFF_DATETIME3;
            equipment.SummerOnDateTime4 = eqRow.IsSUMMER_ON_DATETIME4Null() ? (null as DateTime?) : eqRow.SUMMER_ON_DATETIME4;
            equipment.SummerOffDateTime4 = eqRow.IsSUMMER_OFF_DATETIME4Null() ? (null as DateTime?) : eqRow.SUMMER_OFF_DATETIME4;
            equipment.SummerOnDateTime5 = eqRow.IsSUMMER_ON_DATETIME5Null() ? (null as DateTime?) : eqRow.SUMMER_ON_DATETIME5;
            equipment.SummerOffDateTime5 = eqRow.IsSUMMER_OFF_DATETIME5Null() ? (null as DateTime?) : eqRow.SUMMER_OFF_DATETIME5;
            equipment.SummerOnDateTime6 = eqRow.IsSUMMER_ON_DATETIME6Null() ? (null as DateTime?) : eqRow.SUMMER_ON_DATETIME6;
            equipment.SummerOffDateTime6 = eqRow.IsSUMMER_OFF_DATETIME6Null() ? (null as DateTime?) : eqRow.SUMMER_OFF_DATETIME6;
            equipment.SummerOnDateTime7 = eqRow.IsSUMMER_ON_DATETIME7Null() ? (null as DateTime?) : eqRow.SUMMER_ON_DATETIME7;
            equipment.SummerOffDateTime7 = eqRow.IsSUMMER_OFF_DATETIME7Null() ? (null as DateTime?) : eqRow.SUMMER_OFF_DATETIME7;
            equipment.SummerOnDateTime8 = eqRow.IsSUMMER_ON_DATETIME8Null() ? (null as DateTime?) : eqRow.SUMMER_ON_DATETIME8;
            equipment.SummerOffDateTime8 = eqRow.IsSUMMER_OFF_DATETIME8Null() ? (null as DateTime?) : eqRow.SUMMER_OFF_DATETIME8;
            equipment.SummerOnDateTime9 = eqRow.IsSUMMER_ON_DATETIME9Null() ? (null as DateTime?) : eqRow.SUMMER_ON_DATETIME9;
            equipment.SummerOffDateTime9 = eqRow.IsSUMMER_OFF_DATETIME9Null() ? (null as DateTime?) : eqRow.SUMMER_OFF_DATETIME9;
            equipment.SummerOnDateTime10 = eqRow.IsSUMMER_ON_DATETIME10Null() ? (null as DateTime?) : eqRow.SUMMER_ON_DATETIME10;
            equipment.SummerOffDateTime10 = eqRow.IsSUMMER_OFF_DATETIME10Null() ? (null as DateTime?) : eqRow.SUMMER_OFF_DATETIME10;
            // The three flags are copied as they come. This method gives them no default and makes
            // no check of how UseHttpFlag, UseFtpFlag and SslFlag relate to the port numbers
            // above.
            equipment.UseHttpFlag = eqRow.USE_HTTP_FLG;
            equipment.UseFtpFlag = eqRow.USE_FTP_FLG;
            equipment.SslFlag = eqRow.SSL_FLG;
            equipment.LiveResolutionScreen1 = (int)eqRow.LIVE_RESOLUTION_SCREEN1;
            equipment.LiveResolutionScreen4 = (int)eqRow.LIVE_RESOLUTION_SCREEN4;
            // Each of the thirty-two terminals has two Int64 columns, one named for 1_64 and one
            // for 65_128. Each of the 64 columns is checked separately and becomes null on the
            // model when it holds DBNull, so a terminal can carry a value in one half and null in
            // the other.
            equipment.Terminal1Camera164 = eqRow.IsTERMINAL1_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL1_CAM1_64;
            equipment.Terminal2Camera164 = eqRow.IsTERMINAL2_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL2_CAM1_64;
            equipment.Terminal3Camera164 = eqRow.IsTERMINAL3_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL3_CAM1_64;
            equipment.Terminal4Camera164 = eqRow.IsTERMINAL4_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL4_CAM1_64;
            equipment.Terminal5Camera164 = eqRow.IsTERMINAL5_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL5_CAM1_64;
            equipment.Terminal6Camera164 = eqRow.IsTERMINAL6_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL6_CAM1_64;
            equipment.Terminal7Camera164 = eqRow.IsTERMINAL7_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL7_CAM1_64;
            equipment.Terminal8Camera164 = eqRow.IsTERMINAL8_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL8_CAM1_64;
            equipment.Terminal9Camera164 = eqRow.IsTERMINAL9_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL9_CAM1_64;
            equipment.Terminal10Camera164 = eqRow.IsTERMINAL10_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL10_CAM1_64;
            equipment.Terminal11Camera164 = eqRow.IsTERMINAL11_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL11_CAM1_64;
            equipment.Terminal12Camera164 = eqRow.IsTERMINAL12_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL12_CAM1_64;
            equipment.Terminal13Camera164 = eqRow.IsTERMINAL13_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL13_CAM1_64;
            equipment.Terminal14Camera164 = eqRow.IsTERMINAL14_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL14_CAM1_64;
            equipment.Terminal15Camera164 = eqRow.IsTERMINAL15_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL15_CAM1_64;
            equipment.Terminal16Camera164 = eqRow.IsTERMINAL16_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL16_CAM1_64;
            equipment.Terminal17Camera164 = eqRow.IsTERMINAL17_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL17_CAM1_64;
            equipment.Terminal18Camera164 = eqRow.IsTERMINAL18_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL18_CAM1_64;
            equipment.Terminal19Camera164 = eqRow.IsTERMINAL19_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL19_CAM1_64;
            equipment.Terminal20Camera164 = eqRow.IsTERMINAL20_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL20_CAM1_64;
            equipment.Terminal21Camera164 = eqRow.IsTERMINAL21_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL21_CAM1_64;
            equipment.Terminal22Camera164 = eqRow.IsTERMINAL22_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL22_CAM1_64;
            equipment.Terminal23Camera164 = eqRow.IsTERMINAL23_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL23_CAM1_64;
            equipment.Terminal24Camera164 = eqRow.IsTERMINAL24_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL24_CAM1_64;
            equipment.Terminal25Camera164 = eqRow.IsTERMINAL25_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL25_CAM1_64;
            equipment.Terminal26Camera164 = eqRow.IsTERMINAL26_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL26_CAM1_64;
            equipment.Terminal27Camera164 = eqRow.IsTERMINAL27_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL27_CAM1_64;
            equipment.Terminal28Camera164 = eqRow.IsTERMINAL28_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL28_CAM1_64;
            equipment.Terminal29Camera164 = eqRow.IsTERMINAL29_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL29_CAM1_64;
            equipment.Terminal30Camera164 = eqRow.IsTERMINAL30_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL30_CAM1_64;
            equipment.Terminal31Camera164 = eqRow.IsTERMINAL31_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL31_CAM1_64;
            equipment.Terminal32Camera164 = eqRow.IsTERMINAL32_CAM1_64Null() ? (null as Int64?) : eqRow.TERMINAL32_CAM1_64;
            // The second column of each terminal pair fills the TerminalNCamera65_128 property for
            // the same N, from 1 to 32. For example, TERMINAL5_CAM65_128 goes only to
            // Terminal5Camera65_128, so a terminal's two values always come from the same row and
            // are never mixed across terminals.
            equipment.Terminal1Camera65_128 = eqRow.IsTERMINAL1_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL1_CAM65_128;
            equipment.Terminal2Camera65_128 = eqRow.IsTERMINAL2_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL2_CAM65_128;
            equipment.Terminal3Camera65_128 = eqRow.IsTERMINAL3_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL3_CAM65_128;
            equipment.Terminal4Camera65_128 = eqRow.IsTERMINAL4_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL4_CAM65_128;
            equipment.Terminal5Camera65_128 = eqRow.IsTERMINAL5_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL5_CAM65_128;
            equipment.Terminal6Camera65_128 = eqRow.IsTERMINAL6_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL6_CAM65_128;
            equipment.Terminal7Camera65_128 = eqRow.IsTERMINAL7_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL7_CAM65_128;
            equipment.Terminal8Camera65_128 = eqRow.IsTERMINAL8_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL8_CAM65_128;
            equipment.Terminal9Camera65_128 = eqRow.IsTERMINAL9_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL9_CAM65_128;
            equipment.Terminal10Camera65_128 = eqRow.IsTERMINAL10_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL10_CAM65_128;
            equipment.Terminal11Camera65_128 = eqRow.IsTERMINAL11_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL11_CAM65_128;
            equipment.Terminal12Camera65_128 = eqRow.IsTERMINAL12_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL12_CAM65_128;
            equipment.Terminal13Camera65_128 = eqRow.IsTERMINAL13_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL13_CAM65_128;
            equipment.Terminal14Camera65_128 = eqRow.IsTERMINAL14_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL14_CAM65_128;
            equipment.Terminal15Camera65_128 = eqRow.IsTERMINAL15_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL15_CAM65_128;
            equipment.Terminal16Camera65_128 = eqRow.IsTERMINAL16_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL16_CAM65_128;
            equipment.Terminal17Camera65_128 = eqRow.IsTERMINAL17_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL17_CAM65_128;
            equipment.Terminal18Camera65_128 = eqRow.IsTERMINAL18_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL18_CAM65_128;
            equipment.Terminal19Camera65_128 = eqRow.IsTERMINAL19_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL19_CAM65_128;
            equipment.Terminal20Camera65_128 = eqRow.IsTERMINAL20_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL20_CAM65_128;
            equipment.Terminal21Camera65_128 = eqRow.IsTERMINAL21_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL21_CAM65_128;
            equipment.Terminal22Camera65_128 = eqRow.IsTERMINAL22_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL22_CAM65_128;
            equipment.Terminal23Camera65_128 = eqRow.IsTERMINAL23_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL23_CAM65_128;
            equipment.Terminal24Camera65_128 = eqRow.IsTERMINAL24_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL24_CAM65_128;
            equipment.Terminal25Camera65_128 = eqRow.IsTERMINAL25_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL25_CAM65_128;
            equipment.Terminal26Camera65_128 = eqRow.IsTERMINAL26_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL26_CAM65_128;
            equipment.Terminal27Camera65_128 = eqRow.IsTERMINAL27_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL27_CAM65_128;
            equipment.Terminal28Camera65_128 = eqRow.IsTERMINAL28_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL28_CAM65_128;
            equipment.Terminal29Camera65_128 = eqRow.IsTERMINAL29_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL29_CAM65_128;
            equipment.Terminal30Camera65_128 = eqRow.IsTERMINAL30_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL30_CAM65_128;
            equipment.Terminal31Camera65_128 = eqRow.IsTERMINAL31_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL31_CAM65_128;
            equipment.Terminal32Camera65_128 = eqRow.IsTERMINAL32_CAM65_128Null() ? (null as Int64?) : eqRow.TERMINAL32_CAM65_128;
            // The login id is read directly from the row, while the password takes the value
            // resolved in the try/catch above. The two reach the model independently, so a
            // password that went through the conversion can sit next to an id that was copied
            // unchanged.
            equipment.EquipmentLoginId = eqRow.EQUIPMENT_LOGIN_ID;
            equipment.EquipmentLoginPass = eqLoginPass;
            equipment.AutoTracking = (int)eqRow.AUTO_TRACKING;
            // FourStreamMode, TimeZoneArea, TimeSync and FailoverMode are assigned without a cast
            // or null check, so each row value must convert implicitly to its model property, and
            // each column must hold a value.
            equipment.FourStreamMode = eqRow.FOUR_STREAM_MODE;
            equipment.TimeZoneArea = eqRow.TIME_ZONE_AREA;
            equipment.TimeSync = eqRow.TIME_SYNC;
            equipment.FailoverMode = eqRow.FAILOVER_MODE;
            // The row value is cast first to int and then to AuthenticationType. The enum cast
            // does not check that the number is a defined member, so a code from the row that is
            // missing from the enum is kept as an undefined enum value rather than raising an
            // error.
            equipment.Authentication = (AuthenticationType)(int)eqRow.AUTHENTICATION;
        }
    }
}
