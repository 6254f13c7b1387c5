/*
 * Copies one equipment row from a typed DataSet into an EquipmentModel, field by field, so the
 * settings code can work with the model instead of the row. The stored login password is first
 * passed through the 3DES decoder, and the stored text is used as is when decoding fails. Nullable
 * date and terminal columns are tested with their IsXNull methods and mapped to null. Coded
 * numbers are narrowed to int, and the authentication code is cast to the AuthenticationType enum.
 */
using static Lorvolin.Bus.Asx.FW.CgiLib.HttpConnection;
using Lorvolin.Bus.Asx.Logic.AsDB;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using System;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    public partial class EquipmentSetting
    {
        /// <summary>
        /// Writes into the caller's model in place and returns nothing. The password is worked out
        /// before any property is set, so a failure in that step leaves the model untouched. A null
        /// eqRow is not caught early: the first read inside the try throws, the catch reads the
        /// same column again, and that second NullReferenceException leaves the method. A null
        /// equipment fails at the first property assignment, after the password step has run.
        /// </summary>
        private void GetMEquipmentRowValues(EquipmentSettingDataSet.T_MEQUIPMENTRow eqRow, EquipmentModel equipment)
        {
            // Starts as null but is always replaced before use, either by the decoder's out value
            // or by the raw column in the catch.
            string eqLoginPass = null;
            // The bare catch handles every exception the decoder raises, not only text that is not
            // 3DES output, and each one falls back to the raw column value. The fallback reads the
            // same column again. If that read is what failed, for example a null column read
            // through the typed accessor, which throws by default, the second exception is not
            // caught and leaves the method.
            try
            {
                // データベース抽出後、3DESをデコードする
                DBCommon.TDesToString(eqRow.EQUIPMENT_LOGIN_PASS, out eqLoginPass);
            }
            catch
            {
                // デコード出来ない場合（デコード無しの初期データ等）は、データベースの文字列を使用する
                eqLoginPass = eqRow.EQUIPMENT_LOGIN_PASS;
            }
            // 各設定変数にデータベースの値を格納
            equipment.EquipmentId = eqRow.EQUIPMENT_ID;
            // Columns read directly, without an IsXNull test, are expected to hold values. The
            // typed row throws when a null one is read, which stops the copy partway with the
            // earlier properties already set.
            equipment.CatalogName = eqRow.CATALOG_NAME;
            equipment.DispCatalogName = eqRow.DISP_CATALOG_NAME;
            equipment.VersionNo = eqRow.VERSION_NO;
            equipment.EquipmentName = eqRow.EQUIPMENT_NAME;
            // The explicit cast narrows the stored number to the model's int. The same pattern
            // recurs for the time zone type, both live resolutions and auto tracking.
            equipment.EquipmentType = (int)eqRow.EQUIPMENT_TYPE;
            equipment.IPAddress = eqRow.IP_ADDRESS;
            equipment.HttpPortNo = eqRow.HTTP_PORT_NO;
            equipment.FtpPortNo = eqRow.FTP_PORT_NO;
            equipment.MacAddress = eqRow.MAC_ADDRESS;
            equipment.TimeZone = eqRow.TIME_ZONE;
            equipment.TimeZoneType = (int)eqRow.TIME_ZONE_TYPE;
            // Ten numbered on/off pairs follow this pattern. The IsXNull test comes first because
            // the typed accessor cannot return null. The (DateTime?) cast gives both branches of
            // the conditional one type, so a null column becomes a null property. Example: a row
            // with only pair 1 set yields values in SummerOnDateTime1 and SummerOffDateTime1, and
            // the other eighteen properties are null.
            equipment.SummerOnDateTime1 = eqRow.IsSUMMER_ON_DATETIME1Null() ? (DateTime?)null : eqRow.SUMMER_ON_DATETIME1;
            equipment.SummerOffDateTime1 = eqRow.IsSUMMER_OFF_DATETIME1Null() ? (DateTime?)null : eqRow.SUMMER_OFF_DATETIME1;
            equipment.SummerOnDateTime2 = eqRow.IsSUMMER_ON_DATETIME2Null() ? (DateTime?)null : eqRow.SUMMER_ON_DATETIME2;
            equipment.SummerOffDateTime2 = eqRow.IsSUMMER_OFF_DATETIME2Null() ? (DateTime?)null : eqRow.SUMMER_OFF_DATETIME2;
            equipment.SummerOnDateTime3 = eqRow.IsSUMMER_ON_DATETIME3Null() ? (DateTime?)null : eqRow.SUMMER_ON_DATETIME3;
            equipment.SummerOffDateTime3 = eqRow.IsSUMMER_OFF_DATETIME3Null() ? (DateTime?)null : eqRow.SUMMER_OFF_DATETIME3;
            equipment.SummerOnDateTime4 = eqRow.IsSUMMER_ON_DATETIME4Null() ? (DateTime?)null : eqRow.SUMMER_ON_DATETIME4;
            equipment.SummerOffDateTime4 = eqRow.IsSUMMER_OFF_DATETIME4Null() ? (DateTime?)null : eqRow.SUMMER_OFF_DATETIME4;
            equipment.SummerOnDateTime5 = eqRow.IsSUMMER_ON_DATETIME5Null() ? (DateTime?)null : eqRow.SUMMER_ON_DATETIME5;
            equipment.SummerOffDateTime5 = eqRow.IsSUMMER_OFF_DATETIME5Null() ? (DateTime?)null : eqRow.SUMMER_OFF_DATETIME5;
            equipment.SummerOnDateTime6 = eqRow.IsSUMMER_ON_DATETIME6Null() ? (DateTime?)null : eqRow.SUMMER_ON_DATETIME6;
            equipment.SummerOffDateTime6 = eqRow.IsSUMMER_OFF_DATETIME6Null() ? (DateTime?)null : eqRow.SUMMER_OFF_DATETIME6;
            equipment.SummerOnDateTime7 = eqRow.IsSUMMER_ON_DATETIME7Null() ? (DateTime?)null : eqRow.SUMMER_ON_DATETIME7;
            equipment.SummerOffDateTime7 = eqRow.IsSUMMER_OFF_DATETIME7Null() ? (DateTime?)null : eqRow.SUMMER_OFF_DATETIME7;
            equipment.SummerOnDateTime8 = eqRow.IsSUMMER_ON_DATETIME8Null() ? (DateTime?)null : eqRow.SUMMER_ON_DATETIME8;
            equipment.SummerOffDateTime8 = eqRow.IsSUMMER_OFF_DATETIME8Null() ? (DateTime?)null : eqRow.SUMMER_OFF_DATETIME8;
            equipment.SummerOnDateTime9 = eqRow.IsSUMMER_ON_DATETIME9Null() ? (DateTime?)null : eqRow.SUMMER_ON_DATETIME9;
            equipment.SummerOffDateTime9 = eqRow.IsSUMMER_OFF_DATETIME9Null() ? (DateTime?)null : eqRow.SUMMER_OFF_DATETIME9;
            equipment.SummerOnDateTime10 = eqRow.IsSUMMER_ON_DATETIME10Null() ? (DateTime?)null : eqRow.SUMMER_ON_DATETIME10;
            equipment.SummerOffDateTime10 = eqRow.IsSUMMER_OFF_DATETIME10Null() ? (DateTime?)null : eqRow.SUMMER_OFF_DATETIME10;
            // Flags are copied without a cast, unlike the coded numbers on either side of them.
            equipment.UseHttpFlag = eqRow.USE_HTTP_FLG;
            equipment.UseFtpFlag = eqRow.USE_FTP_FLG;
            equipment.SslFlag = eqRow.SSL_FLG;
            equipment.LiveResolutionScreen1 = (int)eqRow.LIVE_RESOLUTION_SCREEN1;
            equipment.LiveResolutionScreen4 = (int)eqRow.LIVE_RESOLUTION_SCREEN4;
            // Each of the thirty-two terminals gets a nullable long here and a second one in the
            // block that follows. The (long?) cast lets a null column map to null instead of to
            // zero.
            equipment.Terminal1Camera164 = eqRow.IsTERMINAL1_CAM1_64Null() ? (long?)null : eqRow.TERMINAL1_CAM1_64;
            equipment.Terminal2Camera164 = eqRow.IsTERMINAL2_CAM1_64Null() ? (long?)null : eqRow.TERMINAL2_CAM1_64;
            equipment.Terminal3Camera164 = eqRow.IsTERMINAL3_CAM1_64Null() ? (long?)null : eqRow.TERMINAL3_CAM1_64;
            equipment.Terminal4Camera164 = eqRow.IsTERMINAL4_CAM1_64Null() ? (long?)null : eqRow.TERMINAL4_CAM1_64;
            equipment.Terminal5Camera164 = eqRow.IsTERMINAL5_CAM1_64Null() ? (long?)null : eqRow.TERMINAL5_CAM1_64;
            equipment.Terminal6Camera164 = eqRow.IsTERMINAL6_CAM1_64Null() ? (long?)null : eqRow.TERMINAL6_CAM1_64;
            equipment.Terminal7Camera164 = eqRow.IsTERMINAL7_CAM1_64Null() ? (long?)null : eqRow.TERMINAL7_CAM1_64;
            equipment.Terminal8Camera164 = eqRow.IsTERMINAL8_CAM1_64Null() ? (long?)null : eqRow.TERMINAL8_CAM1_64;
            equipment.Terminal9Camera164 = eqRow.IsTERMINAL9_CAM1_64Null() ? (long?)null : eqRow.TERMINAL9_CAM1_64;
            equipment.Terminal10Camera164 = eqRow.IsTERMINAL10_CAM1_64Null() ? (long?)null : eqRow.TERMINAL10_CAM1_64;
            equipment.Terminal11Camera164 = eqRow.IsTERMINAL11_CAM1_64Null() ? (long?)null : eqRow.TERMINAL11_CAM1_64;
            equipment.Terminal12Camera164 = eqRow.IsTERMINAL12_CAM1_64Null() ? (long?)null : eqRow.TERMINAL12_CAM1_64;
            equipment.Terminal13Camera164 = eqRow.IsTERMINAL13_CAM1_64Null() ? (long?)null : eqRow.TERMINAL13_CAM1_64;
            equipment.Terminal14Camera164 = eqRow.IsTERMINAL14_CAM1_64Null() ? (long?)null : eqRow.TERMINAL14_CAM1_64;
            equipment.Terminal15Camera164 = eqRow.IsTERMINAL15_CAM1_64Null() ? (long?)null : eqRow.TERMINAL15_CAM1_64;
            equipment.Terminal16Camera164 = eqRow.IsTERMINAL16_CAM1_64Null() ? (long?)null : eqRow.TERMINAL16_CAM1_64;
            equipment.Terminal17Camera164 = eqRow.IsTERMINAL17_CAM1_64Null() ? (long?)null : eqRow.TERMINAL17_CAM1_64;
            equipment.Terminal18Camera164 = eqRow.IsTERMINAL18_CAM1_64Null() ? (long?)null : eqRow.TERMINAL18_CAM1_64;
            equipment.Terminal19Camera164 = eqRow.IsTERMINAL19_CAM1_64Null() ? (long?)null : eqRow.TERMINAL19_CAM1_64;
            equipment.Terminal20Camera164 = eqRow.IsTERMINAL20_CAM1_64Null() ? (long?)null : eqRow.TERMINAL20_CAM1_64;
            equipment.Terminal21Camera164 = eqRow.IsTERMINAL21_CAM1_64Null() ? (long?)null : eqRow.TERMINAL21_CAM1_64;
            equipment.Terminal22Camera164 = eqRow.IsTERMINAL22_CAM1_64Null() ? (long?)null : eqRow.TERMINAL22_CAM1_64;
            equipment.Terminal23Camera164 = eqRow.IsTERMINAL23_CAM1_64Null() ? (long?)null : eqRow.TERMINAL23_CAM1_64;
            equipment.Terminal24Camera164 = eqRow.IsTERMINAL24_CAM1_64Null() ? (long?)null : eqRow.TERMINAL24_CAM1_64;
            equipment.Terminal25Camera164 = eqRow.IsTERMINAL25_CAM1_64Null() ? (long?)null : eqRow.TERMINAL25_CAM1_64;
            equipment.Terminal26Camera164 = eqRow.IsTERMINAL26_CAM1_64Null() ? (long?)null : eqRow.TERMINAL26_CAM1_64;
            equipment.Terminal27Camera164 = eqRow.IsTERMINAL27_CAM1_64Null() ? (long?)null : eqRow.TERMINAL27_CAM1_64;
            equipment.Terminal28Camera164 = eqRow.IsTERMINAL28_CAM1_64Null() ? (long?)null : eqRow.TERMINAL28_CAM1_64;
            equipment.Terminal29Camera164 = eqRow.IsTERMINAL29_CAM1_64Null() ? (long?)null : eqRow.TERMINAL29_CAM1_64;
            equipment.Terminal30Camera164 = eqRow.IsTERMINAL30_CAM1_64Null() ? (long?)null : eqRow.TERMINAL30_CAM1_64;
            equipment.Terminal31Camera164 = eqRow.IsTERMINAL31_CAM1_64Null() ? (long?)null : eqRow.TERMINAL31_CAM1_64;
            equipment.Terminal32Camera164 = eqRow.IsTERMINAL32_CAM1_64Null() ? (long?)null : eqRow.TERMINAL32_CAM1_64;
            // This second nullable long per terminal uses its own null test, so a terminal can
            // have one of its two values set and the other null.
            equipment.Terminal1Camera65_128 = eqRow.IsTERMINAL1_CAM65_128Null() ? (long?)null : eqRow.TERMINAL1_CAM65_128;
            equipment.Terminal2Camera65_128 = eqRow.IsTERMINAL2_CAM65_128Null() ? (long?)null : eqRow.TERMINAL2_CAM65_128;
            equipment.Terminal3Camera65_128 = eqRow.IsTERMINAL3_CAM65_128Null() ? (long?)null : eqRow.TERMINAL3_CAM65_128;
            equipment.Terminal4Camera65_128 = eqRow.IsTERMINAL4_CAM65_128Null() ? (long?)null : eqRow.TERMINAL4_CAM65_128;
            equipment.Terminal5Camera65_128 = eqRow.IsTERMINAL5_CAM65_128Null() ? (long?)null : eqRow.TERMINAL5_CAM65_128;
            equipment.Terminal6Camera65_128 = eqRow.IsTERMINAL6_CAM65_128Null() ? (long?)null : eqRow.TERMINAL6_CAM65_128;
            equipment.Terminal7Camera65_128 = eqRow.IsTERMINAL7_CAM65_128Null() ? (long?)null : eqRow.TERMINAL7_CAM65_128;
            equipment.Terminal8Camera65_128 = eqRow.IsTERMINAL8_CAM65_128Null() ? (long?)null : eqRow.TERMINAL8_CAM65_128;
            equipment.Terminal9Camera65_128 = eqRow.IsTERMINAL9_CAM65_128Null() ? (long?)null : eqRow.TERMINAL9_CAM65_128;
            equipment.Terminal10Camera65_128 = eqRow.IsTERMINAL10_CAM65_128Null() ? (long?)null : eqRow.TERMINAL10_CAM65_128;
            equipment.Terminal11Camera65_128 = eqRow.IsTERMINAL11_CAM65_128Null() ? (long?)null : eqRow.TERMINAL11_CAM65_128;
            equipment.Terminal12Camera65_128 = eqRow.IsTERMINAL12_CAM65_128Null() ? (long?)null : eqRow.TERMINAL12_CAM65_128;
            equipment.Terminal13Camera65_128 = eqRow.IsTERMINAL13_CAM65_128Null() ? (long?)null : eqRow.TERMINAL13_CAM65_128;
            equipment.Terminal14Camera65_128 = eqRow.IsTERMINAL14_CAM65_128Null() ? (long?)null : eqRow.TERMINAL14_CAM65_128;
            equipment.Terminal15Camera65_128 = eqRow.IsTERMINAL15_CAM65_128Null() ? (long?)null : eqRow.TERMINAL15_CAM65_128;
            equipment.Terminal16Camera65_128 = eqRow.IsTERMINAL16_CAM65_128Null() ? (long?)null : eqRow.TERMINAL16_CAM65_128;
            equipment.Terminal17Camera65_128 = eqRow.IsTERMINAL17_CAM65_128Null() ? (long?)null : eqRow.TERMINAL17_CAM65_128;
            equipment.Terminal18Camera65_128 = eqRow.IsTERMINAL18_CAM65_128Null() ? (long?)null : eqRow.TERMINAL18_CAM65_128;
            equipment.Terminal19Camera65_128 = eqRow.IsTERMINAL19_CAM65_128Null() ? (long?)null : eqRow.TERMINAL19_CAM65_128;
            equipment.Terminal20Camera65_128 = eqRow.IsTERMINAL20_CAM65_128Null() ? (long?)null : eqRow.TERMINAL20_CAM65_128;
            equipment.Terminal21Camera65_128 = eqRow.IsTERMINAL21_CAM65_128Null() ? (long?)null : eqRow.TERMINAL21_CAM65_128;
            equipment.Terminal22Camera65_128 = eqRow.IsTERMINAL22_CAM65_128Null() ? (long?)null : eqRow.TERMINAL22_CAM65_128;
            equipment.Terminal23Camera65_128 = eqRow.IsTERMINAL23_CAM65_128Null() ? (long?)null : eqRow.TERMINAL23_CAM65_128;
            equipment.Terminal24Camera65_128 = eqRow.IsTERMINAL24_CAM65_128Null() ? (long?)null : eqRow.TERMINAL24_CAM65_128;
            equipment.Terminal25Camera65_128 = eqRow.IsTERMINAL25_CAM65_128Null() ? (long?)null : eqRow.TERMINAL25_CAM65_128;
            equipment.Terminal26Camera65_128 = eqRow.IsTERMINAL26_CAM65_128Null() ? (long?)null : eqRow.TERMINAL26_CAM65_128;
            equipment.Terminal27Camera65_128 = eqRow.IsTERMINAL27_CAM65_128Null() ? (long?)null : eqRow.TERMINAL27_CAM65_128;
            equipment.Terminal28Camera65_128 = eqRow.IsTERMINAL28_CAM65_128Null() ? (long?)null : eqRow.TERMINAL28_CAM65_128;
            equipment.Terminal29Camera65_128 = eqRow.IsTERMINAL29_CAM65_128Null() ? (long?)null : eqRow.TERMINAL29_CAM65_128;
            equipment.Terminal30Camera65_128 = eqRow.IsTERMINAL30_CAM65_128Null() ? (long?)null : eqRow.TERMINAL30_CAM65_128;
            equipment.Terminal31Camera65_128 = eqRow.IsTERMINAL31_CAM65_128Null() ? (long?)null : eqRow.TERMINAL31_CAM65_128;
            equipment.Terminal32Camera65_128 = eqRow.IsTERMINAL32_CAM65_128Null() ? (long?)null : eqRow.TERMINAL32_CAM65_128;
            // The login ID is taken as stored. The password on the next line uses the value chosen
            // in the try/catch above instead of the raw column.
            equipment.EquipmentLoginId = eqRow.EQUIPMENT_LOGIN_ID;
            equipment.EquipmentLoginPass = eqLoginPass;
            equipment.AutoTracking = (int)eqRow.AUTO_TRACKING;
            equipment.FourStreamMode = eqRow.FOUR_STREAM_MODE;
            equipment.TimeZoneArea = eqRow.TIME_ZONE_AREA;
            equipment.TimeSync = eqRow.TIME_SYNC;
            equipment.FailoverMode = eqRow.FAILOVER_MODE;
            // Casting to the enum does not check that the number is a defined member, so an
            // unexpected code in the row is carried into the model unchanged rather than rejected.
            equipment.Authentication = (AuthenticationType)eqRow.AUTHENTICATION;
        }
    }
}
