/*
 * Copies equipment and camera settings between the application's model objects and rows of typed
 * datasets, in both directions. SetOffLineEquipmentRowValues fills an offline equipment row from
 * an EquipmentModel. It turns a non-empty login password into its TDES form, gives absent
 * summer-time dates a fixed base value, and marks absent terminal camera bytes as database nulls.
 * The two Get methods go the other way, reading a camera row from the regular or the offline
 * camera table into a CameraModel. They convert stored TDES strings back to plain text, falling
 * back to the raw column value when that conversion throws. All three methods only change the
 * objects they are given: nothing here adds rows to a table, saves them or returns a value.
 */
using Fw;
using Lorvolin.Bus.Asx.FW.ApplicationLog;
using Lorvolin.Bus.Asx.Logic.AsDB;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.Asx.Logic.Setting.OffLineEquipmentSettingDataSetTableAdapters;
using System;
using System.Linq;
using static Lorvolin.Bus.Asx.FW.CgiLib.HttpConnection;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    /// Equipment Setting
    /// </summary>
    public partial class EquipmentSetting
    {
        
        /// <summary>
        /// Set OffLine Equipment values
        /// </summary>
        /// <param name="eqRow"></param>
        /// <param name="equipment"></param>
        private void SetOffLineEquipmentRowValues(OffLineEquipmentSettingDataSet.T_MOFFLINE_EQUIPMENTRow eqRow, EquipmentModel equipment)
        {
            #region Convert to TDES formats

            // Holds the value written to EQUIPMENT_LOGIN_PASS near the end of the method. It is
            // worked out before any row column is touched, so if the conversion throws, the row is
            // left exactly as it was.
            string equipLogPass = null;

            // Only a non-empty password is converted. Null and the empty string skip DBCommon
            // entirely, so for them the column receives exactly what the model held.
            if (!string.IsNullOrEmpty(equipment.EquipmentLoginPass))
            {
                // StringToTDes hands its result back through the out parameter. Whatever it writes
                // there becomes the column value, since nothing in this method inspects or checks
                // it.
                DBCommon.StringToTDes(equipment.EquipmentLoginPass, out equipLogPass);
            }
            else
            {
                // This branch is reached only when EquipmentLoginPass is null or the empty string,
                // so that same value is passed on unconverted.
                equipLogPass = equipment.EquipmentLoginPass;
            }
            #endregion
            // From here on each model property is copied into the column of the same name in the
            // given row. The row is filled in place, so any column this method does not assign
            // keeps whatever value it already held.
            eqRow.EQUIPMENT_ID = equipment.EquipmentId;
            eqRow.CATALOG_NAME = equipment.CatalogName;
            eqRow.DISP_CATALOG_NAME = equipment.DispCatalogName;
            eqRow.VERSION_NO = equipment.VersionNo; /* Bug#39462 */
            eqRow.EQUIPMENT_NAME = equipment.EquipmentName;
            // This byte cast and the others below narrow the model's values to byte columns. A
            // value outside 0 to 255 does not fit; in an unchecked context, for example, 300 would
            // be stored as 44 (300 minus 256).
            eqRow.EQUIPMENT_TYPE = (byte)equipment.EquipmentType;
            // Address and port values are copied as they are, with no format or range check at
            // this point.
            eqRow.IP_ADDRESS = equipment.IPAddress;
            eqRow.HTTP_PORT_NO = equipment.HttpPortNo;
            eqRow.FTP_PORT_NO = equipment.FtpPortNo;
            eqRow.MAC_ADDRESS = equipment.MacAddress;
            eqRow.TIME_ZONE = equipment.TimeZone;
            // TIME_ZONE is stored as given, while TIME_ZONE_TYPE is narrowed to a byte in the same
            // way as EQUIPMENT_TYPE above.
            eqRow.TIME_ZONE_TYPE = (byte)equipment.TimeZoneType;

            //summer on/off

            TimeSpan defaultDiff = new TimeSpan(1, 0, 0, 0);
            
            // SummerOnDateTime1
            if (equipment.SummerOnDateTime1.HasValue)
            {
                // Ten numbered on/off pairs follow, twenty columns in all. Each column takes the
                // model's value when the nullable has one and otherwise the shared base value
                // built from defaultDiff, so none of these twenty columns is ever set to a
                // database null.
                eqRow.SUMMER_ON_DATETIME1 = equipment.SummerOnDateTime1.Value;
            }
            else
            {
                // defaultDiff is one whole day, so the base value is DateTime.MinValue plus
                // 864,000,000,000 ticks (86,400 seconds times 10,000,000 ticks per second). Every
                // missing entry receives exactly that sum, so it is the value to compare against
                // when checking whether a date was supplied.
                eqRow.SUMMER_ON_DATETIME1 = DateTime.MinValue + defaultDiff;//set basedate time
            }

            // SummerOffDateTime1
            if (equipment.SummerOffDateTime1.HasValue)
            {
                // Off dates are decided independently of their on partner. A pair can end up with
                // a real on date and the base value as its off date, or the other way round,
                // because no check here ties the two together.
                eqRow.SUMMER_OFF_DATETIME1 = equipment.SummerOffDateTime1.Value;
            }
            else
            {
                eqRow.SUMMER_OFF_DATETIME1 = DateTime.MinValue + defaultDiff;//set basedate time
            }

            // SummerOnDateTime2
            if (equipment.SummerOnDateTime2.HasValue)
            {
                eqRow.SUMMER_ON_DATETIME2 = equipment.SummerOnDateTime2.Value;
            }
            else
            {
                eqRow.SUMMER_ON_DATETIME2 = DateTime.MinValue + defaultDiff;//set basedate time
            }

            // SummerOffDateTime2
            if (equipment.SummerOffDateTime2.HasValue)
            {
                eqRow.SUMMER_OFF_DATETIME2 = equipment.SummerOffDateTime2.Value;
            }
            else
            {
                eqRow.SUMMER_OFF_DATETIME2 = DateTime.MinValue + defaultDiff;//set basedate time
            }

            // SummerOnDateTime3
            if (equipment.SummerOnDateTime3.HasValue)
            {
                eqRow.SUMMER_ON_DATETIME3 = equipment.SummerOnDateTime3.Value;
            }
            else
            {
                eqRow.SUMMER_ON_DATETIME3 = DateTime.MinValue + defaultDiff;//set basedate time
            }

            // SummerOffDateTime3
            if (equipment.SummerOffDateTime3.HasValue)
            {
                eqRow.SUMMER_OFF_DATETIME3 = equipment.SummerOffDateTime3.Value;
            }
            else
            {
                eqRow.SUMMER_OFF_DATETIME3 = DateTime.MinValue + defaultDiff;//set basedate time
            }

            // SummerOnDateTime4
            if (equipment.SummerOnDateTime4.HasValue)
            {
                eqRow.SUMMER_ON_DATETIME4 = equipment.SummerOnDateTime4.Value;
            }
            else
            {
                eqRow.SUMMER_ON_DATETIME4 = DateTime.MinValue + defaultDiff;//set basedate time
            }

            // SummerOffDateTime4
            if (equipment.SummerOffDateTime4.HasValue)
            {
                eqRow.SUMMER_OFF_DATETIME4 = equipment.SummerOffDateTime4.Value;
            }
            else
            {
                eqRow.SUMMER_OFF_DATETIME4 = DateTime.MinValue + defaultDiff;//set basedate time
            }

            // SummerOnDateTime5
            if (equipment.SummerOnDateTime5.HasValue)
            {
                // Model property numbers and column numbers match one to one, so SummerOnDateTime5
                // always lands in SUMMER_ON_DATETIME5. Each block reads only its own property and
                // writes only its own column, so the order of the blocks does not affect the
                // result.
                eqRow.SUMMER_ON_DATETIME5 = equipment.SummerOnDateTime5.Value;
            }
            else
            {
                eqRow.SUMMER_ON_DATETIME5 = DateTime.MinValue + defaultDiff;//set basedate time
            }

            // SummerOffDateTime5
            if (equipment.SummerOffDateTime5.HasValue)
            {
                eqRow.SUMMER_OFF_DATETIME5 = equipment.SummerOffDateTime5.Value;
            }
            else
            {
                eqRow.SUMMER_OFF_DATETIME5 = DateTime.MinValue + defaultDiff;//set basedate time
            }

            // SummerOnDateTime6
            if (equipment.SummerOnDateTime6.HasValue)
            {
                eqRow.SUMMER_ON_DATETIME6 = equipment.SummerOnDateTime6.Value;
            }
            else
            {
                eqRow.SUMMER_ON_DATETIME6 = DateTime.MinValue + defaultDiff;//set basedate time
            }

            // SummerOffDateTime6
            if (equipment.SummerOffDateTime6.HasValue)
            {
                eqRow.SUMMER_OFF_DATETIME6 = equipment.SummerOffDateTime6.Value;
            }
            else
            {
                eqRow.SUMMER_OFF_DATETIME6 = DateTime.MinValue + defaultDiff;//set basedate time
            }

            // SummerOnDateTime7
            if (equipment.SummerOnDateTime7.HasValue)
            {
                eqRow.SUMMER_ON_DATETIME7 = equipment.SummerOnDateTime7.Value;
            }
            else
            {
                eqRow.SUMMER_ON_DATETIME7 = DateTime.MinValue + defaultDiff;//set basedate time
            }

            // SummerOffDateTime7
            if (equipment.SummerOffDateTime7.HasValue)
            {
                eqRow.SUMMER_OFF_DATETIME7 = equipment.SummerOffDateTime7.Value;
            }
            else
            {
                eqRow.SUMMER_OFF_DATETIME7 = DateTime.MinValue + defaultDiff;//set basedate time
            }

            // SummerOnDateTime8
            if (equipment.SummerOnDateTime8.HasValue)
            {
                eqRow.SUMMER_ON_DATETIME8 = equipment.SummerOnDateTime8.Value;
            }
            else
            {
                eqRow.SUMMER_ON_DATETIME8 = DateTime.MinValue + defaultDiff;//set basedate time
            }

            // SummerOffDateTime8
            if (equipment.SummerOffDateTime8.HasValue)
            {
                eqRow.SUMMER_OFF_DATETIME8 = equipment.SummerOffDateTime8.Value;
            }
            else
            {
                eqRow.SUMMER_OFF_DATETIME8 = DateTime.MinValue + defaultDiff;//set basedate time
            }

            // SummerOnDateTime9
            if (equipment.SummerOnDateTime9.HasValue)
            {
                eqRow.SUMMER_ON_DATETIME9 = equipment.SummerOnDateTime9.Value;
            }
            else
            {
                eqRow.SUMMER_ON_DATETIME9 = DateTime.MinValue + defaultDiff;//set basedate time
            }

            // SummerOffDateTime9
            if (equipment.SummerOffDateTime9.HasValue)
            {
                eqRow.SUMMER_OFF_DATETIME9 = equipment.SummerOffDateTime9.Value;
            }
            else
            {
                eqRow.SUMMER_OFF_DATETIME9 = DateTime.MinValue + defaultDiff;//set basedate time
            }

            // SummerOnDateTime10
            if (equipment.SummerOnDateTime10.HasValue)
            {
                eqRow.SUMMER_ON_DATETIME10 = equipment.SummerOnDateTime10.Value;
            }
            else
            {
                eqRow.SUMMER_ON_DATETIME10 = DateTime.MinValue + defaultDiff;//set basedate time
            }

            // SummerOffDateTime10
            if (equipment.SummerOffDateTime10.HasValue)
            {
                // Pair 10 is the last summer-time pair. From here on, absent values are handled
                // differently: the terminal columns below use database nulls rather than a base
                // value.
                eqRow.SUMMER_OFF_DATETIME10 = equipment.SummerOffDateTime10.Value;
            }
            else
            {
                eqRow.SUMMER_OFF_DATETIME10 = DateTime.MinValue + defaultDiff;//set basedate time
            }
            
            // The three flags are copied without conversion, so their model and row types already
            // match.
            eqRow.USE_HTTP_FLG = equipment.UseHttpFlag;
            eqRow.USE_FTP_FLG = equipment.UseFtpFlag;
            eqRow.SSL_FLG = equipment.SslFlag;
            // Two live resolution settings are stored, one for each screen column, and both are
            // narrowed to byte with the same 0 to 255 range as the other casts.
            eqRow.LIVE_RESOLUTION_SCREEN1 = (byte)equipment.LiveResolutionScreen1;
            eqRow.LIVE_RESOLUTION_SCREEN4 = (byte)equipment.LiveResolutionScreen4;

            // From here, each of 32 terminals has two nullable values, one for the CAM1_64 column
            // and one for the CAM65_128 column, 64 columns in all. Unlike the summer dates, an
            // absent value gets no default. SetTERMINAL1_CAM1_64Null marks the column as DBNull,
            // so anything reading the row must check the matching IsTERMINAL1_CAM1_64Null first,
            // because a typed dataset property throws StrongTypingException on a null column.
            if (equipment.Terminal1Camera164.HasValue)
            {
                // Reading Value here cannot throw InvalidOperationException, because HasValue was
                // checked just above. For example, a model value of 5 is stored as byte 5.
                eqRow.TERMINAL1_CAM1_64 = (Byte)equipment.Terminal1Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL1_CAM1_64Null();
            }

            if (equipment.Terminal2Camera164.HasValue)
            {
                eqRow.TERMINAL2_CAM1_64 = (Byte)equipment.Terminal2Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL2_CAM1_64Null();
            }

            if (equipment.Terminal3Camera164.HasValue)
            {
                eqRow.TERMINAL3_CAM1_64 = (Byte)equipment.Terminal3Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL3_CAM1_64Null();
            }

            if (equipment.Terminal4Camera164.HasValue)
            {
                eqRow.TERMINAL4_CAM1_64 = (Byte)equipment.Terminal4Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL4_CAM1_64Null();
            }

            if (equipment.Terminal5Camera164.HasValue)
            {
                eqRow.TERMINAL5_CAM1_64 = (Byte)equipment.Terminal5Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL5_CAM1_64Null();
            }

            if (equipment.Terminal6Camera164.HasValue)
            {
                eqRow.TERMINAL6_CAM1_64 = (Byte)equipment.Terminal6Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL6_CAM1_64Null();
            }

            if (equipment.Terminal7Camera164.HasValue)
            {
                eqRow.TERMINAL7_CAM1_64 = (Byte)equipment.Terminal7Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL7_CAM1_64Null();
            }

            if (equipment.Terminal8Camera164.HasValue)
            {
                eqRow.TERMINAL8_CAM1_64 = (Byte)equipment.Terminal8Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL8_CAM1_64Null();
            }

            if (equipment.Terminal9Camera164.HasValue)
            {
                eqRow.TERMINAL9_CAM1_64 = (Byte)equipment.Terminal9Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL9_CAM1_64Null();
            }

            // Each terminal block writes only its own column and reads only its own property. A
            // null for terminal 10 therefore has no effect on terminal 9 or terminal 11.
            if (equipment.Terminal10Camera164.HasValue)
            {
                eqRow.TERMINAL10_CAM1_64 = (Byte)equipment.Terminal10Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL10_CAM1_64Null();
            }

            if (equipment.Terminal11Camera164.HasValue)
            {
                eqRow.TERMINAL11_CAM1_64 = (Byte)equipment.Terminal11Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL11_CAM1_64Null();
            }

            if (equipment.Terminal12Camera164.HasValue)
            {
                eqRow.TERMINAL12_CAM1_64 = (Byte)equipment.Terminal12Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL12_CAM1_64Null();
            }

            if (equipment.Terminal13Camera164.HasValue)
            {
                eqRow.TERMINAL13_CAM1_64 = (Byte)equipment.Terminal13Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL13_CAM1_64Null();
            }

            if (equipment.Terminal14Camera164.HasValue)
            {
                eqRow.TERMINAL14_CAM1_64 = (Byte)equipment.Terminal14Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL14_CAM1_64Null();
            }

            if (equipment.Terminal15Camera164.HasValue)
            {
                eqRow.TERMINAL15_CAM1_64 = (Byte)equipment.Terminal15Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL15_CAM1_64Null();
            }

            if (equipment.Terminal16Camera164.HasValue)
            {
                eqRow.TERMINAL16_CAM1_64 = (Byte)equipment.Terminal16Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL16_CAM1_64Null();
            }

            if (equipment.Terminal17Camera164.HasValue)
            {
                eqRow.TERMINAL17_CAM1_64 = (Byte)equipment.Terminal17Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL17_CAM1_64Null();
            }

            if (equipment.Terminal18Camera164.HasValue)
            {
                eqRow.TERMINAL18_CAM1_64 = (Byte)equipment.Terminal18Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL18_CAM1_64Null();
            }

            if (equipment.Terminal19Camera164.HasValue)
            {
                eqRow.TERMINAL19_CAM1_64 = (Byte)equipment.Terminal19Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL19_CAM1_64Null();
            }

            if (equipment.Terminal20Camera164.HasValue)
            {
                eqRow.TERMINAL20_CAM1_64 = (Byte)equipment.Terminal20Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL20_CAM1_64Null();
            }

            if (equipment.Terminal21Camera164.HasValue)
            {
                eqRow.TERMINAL21_CAM1_64 = (Byte)equipment.Terminal21Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL21_CAM1_64Null();
            }

            if (equipment.Terminal22Camera164.HasValue)
            {
                eqRow.TERMINAL22_CAM1_64 = (Byte)equipment.Terminal22Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL22_CAM1_64Null();
            }

            if (equipment.Terminal23Camera164.HasValue)
            {
                eqRow.TERMINAL23_CAM1_64 = (Byte)equipment.Terminal23Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL23_CAM1_64Null();
            }

            if (equipment.Terminal24Camera164.HasValue)
            {
                eqRow.TERMINAL24_CAM1_64 = (Byte)equipment.Terminal24Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL24_CAM1_64Null();
            }

            if (equipment.Terminal25Camera164.HasValue)
            {
                eqRow.TERMINAL25_CAM1_64 = (Byte)equipment.Terminal25Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL25_CAM1_64Null();
            }

            if (equipment.Terminal26Camera164.HasValue)
            {
                eqRow.TERMINAL26_CAM1_64 = (Byte)equipment.Terminal26Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL26_CAM1_64Null();
            }

            if (equipment.Terminal27Camera164.HasValue)
            {
                eqRow.TERMINAL27_CAM1_64 = (Byte)equipment.Terminal27Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL27_CAM1_64Null();
            }

            if (equipment.Terminal28Camera164.HasValue)
            {
                eqRow.TERMINAL28_CAM1_64 = (Byte)equipment.Terminal28Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL28_CAM1_64Null();
            }

            if (equipment.Terminal29Camera164.HasValue)
            {
                eqRow.TERMINAL29_CAM1_64 = (Byte)equipment.Terminal29Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL29_CAM1_64Null();
            }

            if (equipment.Terminal30Camera164.HasValue)
            {
                eqRow.TERMINAL30_CAM1_64 = (Byte)equipment.Terminal30Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL30_CAM1_64Null();
            }

            if (equipment.Terminal31Camera164.HasValue)
            {
                eqRow.TERMINAL31_CAM1_64 = (Byte)equipment.Terminal31Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL31_CAM1_64Null();
            }

            // Terminal 32 closes the first group. Terminal numbers run from 1 to 32 without gaps,
            // matching the TERMINAL1 to TERMINAL32 column names.
            if (equipment.Terminal32Camera164.HasValue)
            {
                eqRow.TERMINAL32_CAM1_64 = (Byte)equipment.Terminal32Camera164.Value;
            }
            else
            {
                eqRow.SetTERMINAL32_CAM1_64Null();
            }

            // The second group applies the same present-or-null rule to the CAM65_128 columns of
            // the same 32 terminals. Each terminal therefore ends with two independent columns,
            // and one may hold a byte while the other is DBNull.
            if (equipment.Terminal1Camera65_128.HasValue)
            {
                eqRow.TERMINAL1_CAM65_128 = (Byte)equipment.Terminal1Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL1_CAM65_128Null();
            }

            if (equipment.Terminal2Camera65_128.HasValue)
            {
                eqRow.TERMINAL2_CAM65_128 = (Byte)equipment.Terminal2Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL2_CAM65_128Null();
            }

            if (equipment.Terminal3Camera65_128.HasValue)
            {
                eqRow.TERMINAL3_CAM65_128 = (Byte)equipment.Terminal3Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL3_CAM65_128Null();
            }

            if (equipment.Terminal4Camera65_128.HasValue)
            {
                eqRow.TERMINAL4_CAM65_128 = (Byte)equipment.Terminal4Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL4_CAM65_128Null();
            }

            if (equipment.Terminal5Camera65_128.HasValue)
            {
                eqRow.TERMINAL5_CAM65_128 = (Byte)equipment.Terminal5Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL5_CAM65_128Null();
            }

            if (equipment.Terminal6Camera65_128.HasValue)
            {
                eqRow.TERMINAL6_CAM65_128 = (Byte)equipment.Terminal6Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL6_CAM65_128Null();
            }

            if (equipment.Terminal7Camera65_128.HasValue)
            {
                eqRow.TERMINAL7_CAM65_128 = (Byte)equipment.Terminal7Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL7_CAM65_128Null();
            }

            if (equipment.Terminal8Camera65_128.HasValue)
            {
                eqRow.TERMINAL8_CAM65_128 = (Byte)equipment.Terminal8Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL8_CAM65_128Null();
            }

            if (equipment.Terminal9Camera65_128.HasValue)
            {
                eqRow.TERMINAL9_CAM65_128 = (Byte)equipment.Terminal9Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL9_CAM65_128Null();
            }

            if (equipment.Terminal10Camera65_128.HasValue)
            {
                eqRow.TERMINAL10_CAM65_128 = (Byte)equipment.Terminal10Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL10_CAM65_128Null();
            }

            if (equipment.Terminal11Camera65_128.HasValue)
            {
                eqRow.TERMINAL11_CAM65_128 = (Byte)equipment.Terminal11Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL11_CAM65_128Null();
            }

            if (equipment.Terminal12Camera65_128.HasValue)
            {
                eqRow.TERMINAL12_CAM65_128 = (Byte)equipment.Terminal12Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL12_CAM65_128Null();
            }

            if (equipment.Terminal13Camera65_128.HasValue)
            {
                eqRow.TERMINAL13_CAM65_128 = (Byte)equipment.Terminal13Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL13_CAM65_128Null();
            }

            if (equipment.Terminal14Camera65_128.HasValue)
            {
                eqRow.TERMINAL14_CAM65_128 = (Byte)equipment.Terminal14Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL14_CAM65_128Null();
            }

            if (equipment.Terminal15Camera65_128.HasValue)
            {
                eqRow.TERMINAL15_CAM65_128 = (Byte)equipment.Terminal15Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL15_CAM65_128Null();
            }

            if (equipment.Terminal16Camera65_128.HasValue)
            {
                eqRow.TERMINAL16_CAM65_128 = (Byte)equipment.Terminal16Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL16_CAM65_128Null();
            }

            if (equipment.Terminal17Camera65_128.HasValue)
            {
                eqRow.TERMINAL17_CAM65_128 = (Byte)equipment.Terminal17Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL17_CAM65_128Null();
            }

            if (equipment.Terminal18Camera65_128.HasValue)
            {
                eqRow.TERMINAL18_CAM65_128 = (Byte)equipment.Terminal18Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL18_CAM65_128Null();
            }

            if (equipment.Terminal19Camera65_128.HasValue)
            {
                eqRow.TERMINAL19_CAM65_128 = (Byte)equipment.Terminal19Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL19_CAM65_128Null();
            }

            if (equipment.Terminal20Camera65_128.HasValue)
            {
                eqRow.TERMINAL20_CAM65_128 = (Byte)equipment.Terminal20Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL20_CAM65_128Null();
            }

            if (equipment.Terminal21Camera65_128.HasValue)
            {
                eqRow.TERMINAL21_CAM65_128 = (Byte)equipment.Terminal21Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL21_CAM65_128Null();
            }

            if (equipment.Terminal22Camera65_128.HasValue)
            {
                eqRow.TERMINAL22_CAM65_128 = (Byte)equipment.Terminal22Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL22_CAM65_128Null();
            }

            if (equipment.Terminal23Camera65_128.HasValue)
            {
                eqRow.TERMINAL23_CAM65_128 = (Byte)equipment.Terminal23Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL23_CAM65_128Null();
            }

            if (equipment.Terminal24Camera65_128.HasValue)
            {
                eqRow.TERMINAL24_CAM65_128 = (Byte)equipment.Terminal24Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL24_CAM65_128Null();
            }

            if (equipment.Terminal25Camera65_128.HasValue)
            {
                eqRow.TERMINAL25_CAM65_128 = (Byte)equipment.Terminal25Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL25_CAM65_128Null();
            }

            if (equipment.Terminal26Camera65_128.HasValue)
            {
                eqRow.TERMINAL26_CAM65_128 = (Byte)equipment.Terminal26Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL26_CAM65_128Null();
            }

            if (equipment.Terminal27Camera65_128.HasValue)
            {
                eqRow.TERMINAL27_CAM65_128 = (Byte)equipment.Terminal27Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL27_CAM65_128Null();
            }

            if (equipment.Terminal28Camera65_128.HasValue)
            {
                eqRow.TERMINAL28_CAM65_128 = (Byte)equipment.Terminal28Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL28_CAM65_128Null();
            }

            if (equipment.Terminal29Camera65_128.HasValue)
            {
                eqRow.TERMINAL29_CAM65_128 = (Byte)equipment.Terminal29Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL29_CAM65_128Null();
            }

            if (equipment.Terminal30Camera65_128.HasValue)
            {
                eqRow.TERMINAL30_CAM65_128 = (Byte)equipment.Terminal30Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL30_CAM65_128Null();
            }

            if (equipment.Terminal31Camera65_128.HasValue)
            {
                eqRow.TERMINAL31_CAM65_128 = (Byte)equipment.Terminal31Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL31_CAM65_128Null();
            }

            // Terminal 32 closes the second group. After this, all 64 terminal camera columns have
            // been either set or marked null.
            if (equipment.Terminal32Camera65_128.HasValue)
            {
                eqRow.TERMINAL32_CAM65_128 = (Byte)equipment.Terminal32Camera65_128.Value;
            }
            else
            {
                eqRow.SetTERMINAL32_CAM65_128Null();
            }

            // The login id is copied as given. The password on the next line is the value prepared
            // at the top of the method: TDES output for a non-empty password, otherwise the
            // model's own null or empty string.
            eqRow.EQUIPMENT_LOGIN_ID = equipment.EquipmentLoginId;
            eqRow.EQUIPMENT_LOGIN_PASS = equipLogPass;
            // AUTO_TRACKING and AUTHENTICATION are narrowed to byte, while the four settings
            // between them are copied as they are. For cameras, GetMCameraRowValues reads
            // AUTO_TRACKING and AUTHENTICATION back with int and AuthenticationType casts.
            eqRow.AUTO_TRACKING = (byte)equipment.AutoTracking;
            eqRow.FOUR_STREAM_MODE = equipment.FourStreamMode;
            eqRow.TIME_ZONE_AREA = equipment.TimeZoneArea;
            eqRow.TIME_SYNC = equipment.TimeSync;
            eqRow.FAILOVER_MODE = equipment.FailoverMode;
            // This is the last column written. When the method returns, the caller holds a filled
            // row, but nothing has been added to a table or written to storage here.
            eqRow.AUTHENTICATION = (byte)equipment.Authentication;
        }

        
        /// <summary>
        /// get and copy values from row to object camera model
        /// </summary>
        /// <param name="cmRow"></param>
        /// <param name="camera"></param>
        private void GetMCameraRowValues(EquipmentSettingDataSet.T_MCAMERARow cmRow, CameraModel camera)
        {
            #region convert back to plain text
            // Starts as null and is filled either by the TDES conversion or, if that throws, by
            // the raw column text, so the model always receives one of those two.
            string camLogPass = null;
            // The conversion is tried first on every row. The bare catch takes any exception, not
            // only a decoding failure, and from then on the column is treated as text that is
            // already plain.
            try
            {
                // TDesToString writes the decrypted text to camLogPass through the out parameter.
                // When it succeeds, the stored cipher text never reaches the model.
                DBCommon.TDesToString(cmRow.CAMERA_LOG_PASS, out camLogPass);
            }
            catch
            {
                //For NTLSP - Camera Log pass from T_MCAMERA will be stored as a plain text. Hence displaying in General setting screen directly.
                camLogPass = cmRow.CAMERA_LOG_PASS;
            }

            // The cipher key follows the same try-then-fallback rule as the password. The two
            // conversions are independent, so one may decode while the other falls back to the raw
            // value.
            string cipherKey = null;
            try
            {
                DBCommon.TDesToString(cmRow.CIPHER_KEY, out cipherKey);
            }
            catch
            {
                //For NTLSP - Cipher key from T_MCAMERA will be stored as a plain text. Hence displaying in General setting screen directly.
                cipherKey = cmRow.CIPHER_KEY;
            }

            #endregion

            // The remaining columns are copied straight into the model. The (int) casts convert
            // the row's numeric columns for the model's int properties. Only
            // FOUR_STREAM_CHANNEL_NAME is checked for DBNull, so every other column read here is
            // expected to hold a value.
            camera.CameraId = cmRow.CAMERA_ID;
            camera.CameraName = cmRow.CAMERA_NAME;
            camera.ChannelId = (int)cmRow.CHANNEL_ID;
            camera.EquipmentId = cmRow.EQUIPMENT_ID;
            camera.CatalogName = cmRow.CATALOG_NAME;/* Bug#39492 */
            camera.DispCatalogName = cmRow.DISP_CATALOG_NAME;/* Bug#39492 */
            camera.EncChannelId = (int)cmRow.ENC_CHANNEL_ID;
            camera.VersionNo = cmRow.VERSION_NO;/* Bug#39492 */
            camera.CameraLogId = cmRow.CAMERA_LOG_ID;
            // CameraLogPass receives the result worked out above: decoded text, or the stored text
            // unchanged when decoding threw.
            camera.CameraLogPass = camLogPass;
            camera.IPAddress = cmRow.IP_ADDRESS;
            camera.HttpPortNo = cmRow.HTTP_PORT_NO;
            camera.FtpPortNo = cmRow.FTP_PORT_NO;
            // The settings from here to INTERNET_MODE_TYPE are converted with plain int casts. No
            // range check is made, so any stored number passes into the model as it is.
            camera.GetTarget = (int)cmRow.GET_TARGET;
            camera.PanTiltType = (int)cmRow.PAN_TILT_TYPE;
            camera.TimeZone = cmRow.TIME_ZONE;
            camera.ResolutionType = (int)cmRow.RESOLUTION_TYPE;
            camera.FrameRate = cmRow.FRAME_RATE;
            camera.CompressType = (int)cmRow.COMPRESS_TYPE;
            camera.AudioBitrate = cmRow.AUDIO_BIT_RATE;
            camera.AudionInterval = cmRow.AUDIO_INTERVAL;
            camera.StreamType = (int)cmRow.STREAM_TYPE;
            camera.InternetModeType = (int)cmRow.INTERNET_MODE_TYPE;
            camera.Ssl = (int)cmRow.SSL;
            camera.Cipher = (int)cmRow.CIPHER;
            // CipherKey, like CameraLogPass, comes from the conversion block rather than directly
            // from the column.
            camera.CipherKey = cipherKey;
            camera.AutoTracking = (int)cmRow.AUTO_TRACKING;
            camera.FourStreamMode = cmRow.FOUR_STREAM_MODE;
            // This is the method's only null check. A DBNull channel name becomes string.Empty
            // instead of letting the typed property throw StrongTypingException, so the model
            // never holds null here.
            camera.FourStreamChName = cmRow.IsFOUR_STREAM_CHANNEL_NAMENull() ? string.Empty : cmRow.FOUR_STREAM_CHANNEL_NAME;
            camera.Mikami = (int)cmRow.MIKAMI;
            camera.PCMOREnableFlag = cmRow.PCMOR_ENABLE_FLG;
            camera.PCMORInitialLearn = cmRow.PCMOR_INITIAL_LEARN;
            camera.PCMORNormalLearn = cmRow.PCMOR_NORMAL_LEARN;
            camera.AllocID = cmRow.ALLOC_ID;
            // The cast to AuthenticationType does not validate. A stored number with no matching
            // named member still becomes an AuthenticationType holding that number, without an
            // exception.
            camera.Authentication = (AuthenticationType)cmRow.AUTHENTICATION;   //Authentication
        }

        /// <summary>
        /// get and copy off line camera values from row to object camera model
        /// </summary>
        /// <param name="cmRow"></param>
        /// <param name="camera"></param>
        private void GetMOffLineCameraRowValues(OffLineEquipmentSettingDataSet.T_MOFFLINE_CAMERARow cmRow, CameraModel camera)
        {
            #region convert back to plain text
            // Mirrors GetMCameraRowValues for the offline camera table: the same decoding with
            // fallback for the password and cipher key, and the same column-to-property copies. A
            // change made to only one of the two methods makes cameras from the two tables load
            // into CameraModel differently.
            string camLogPass = null;
            try
            {
                // Uses the same out-parameter conversion as the regular camera path. Any exception
                // sends control to the catch below, which keeps the stored text.
                DBCommon.TDesToString(cmRow.CAMERA_LOG_PASS, out camLogPass);
            }
            catch
            {
                //For NTLSP - Camera Log pass from T_MCAMERA will be stored as a plain text. Hence displaying in General setting screen directly.
                camLogPass = cmRow.CAMERA_LOG_PASS;
            }

            // The cipher key is decoded on its own, independent of whether the password decoded
            // successfully.
            string cipherKey = null;
            try
            {
                DBCommon.TDesToString(cmRow.CIPHER_KEY, out cipherKey);
            }
            catch
            {
                //For NTLSP - Cipher key from T_MCAMERA will be stored as a plain text. Hence displaying in General setting screen directly.
                cipherKey = cmRow.CIPHER_KEY;
            }

            #endregion

            // From here, the copies match the regular camera method column for column, including
            // the int casts and the expectation that these columns are not DBNull.
            camera.CameraId = cmRow.CAMERA_ID;
            camera.CameraName = cmRow.CAMERA_NAME;
            camera.ChannelId = (int)cmRow.CHANNEL_ID;
            camera.EquipmentId = cmRow.EQUIPMENT_ID;
            camera.CatalogName = cmRow.CATALOG_NAME;/* Bug#39492 */
            camera.DispCatalogName = cmRow.DISP_CATALOG_NAME;/* Bug#39492 */
            camera.EncChannelId = (int)cmRow.ENC_CHANNEL_ID;
            camera.VersionNo = cmRow.VERSION_NO;/* Bug#39492 */
            camera.CameraLogId = cmRow.CAMERA_LOG_ID;
            camera.CameraLogPass = camLogPass;
            camera.IPAddress = cmRow.IP_ADDRESS;
            camera.HttpPortNo = cmRow.HTTP_PORT_NO;
            camera.FtpPortNo = cmRow.FTP_PORT_NO;
            camera.GetTarget = (int)cmRow.GET_TARGET;
            camera.PanTiltType = (int)cmRow.PAN_TILT_TYPE;
            camera.TimeZone = cmRow.TIME_ZONE;
            camera.ResolutionType = (int)cmRow.RESOLUTION_TYPE;
            camera.FrameRate = cmRow.FRAME_RATE;
            camera.CompressType = (int)cmRow.COMPRESS_TYPE;
            camera.AudioBitrate = cmRow.AUDIO_BIT_RATE;
            camera.AudionInterval = cmRow.AUDIO_INTERVAL;
            camera.StreamType = (int)cmRow.STREAM_TYPE;
            camera.InternetModeType = (int)cmRow.INTERNET_MODE_TYPE;
            camera.Ssl = (int)cmRow.SSL;
            camera.Cipher = (int)cmRow.CIPHER;
            camera.CipherKey = cipherKey;
            camera.AutoTracking = (int)cmRow.AUTO_TRACKING;
            camera.FourStreamMode = cmRow.FOUR_STREAM_MODE;
            // As in the regular camera path, a null channel name becomes string.Empty so that the
            // typed property is never read while null.
            camera.FourStreamChName = cmRow.IsFOUR_STREAM_CHANNEL_NAMENull() ? string.Empty : cmRow.FOUR_STREAM_CHANNEL_NAME;
            camera.Mikami = (int)cmRow.MIKAMI;
            camera.PCMOREnableFlag = cmRow.PCMOR_ENABLE_FLG;
            camera.PCMORInitialLearn = cmRow.PCMOR_INITIAL_LEARN;
            camera.PCMORNormalLearn = cmRow.PCMOR_NORMAL_LEARN;
            camera.AllocID = cmRow.ALLOC_ID;
            // The authentication value is cast to the enum without a range check, so an unnamed
            // number is kept as it is.
            camera.Authentication = (AuthenticationType)cmRow.AUTHENTICATION;   //Authentication
        }
    }
}
