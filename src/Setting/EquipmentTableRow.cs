/*
 * Gives typed access to one equipment record: each property reads or writes its column through the
 * base row's Get and Set, and further methods test or clear database nulls by column name. The
 * int, byte, long, bool and DateTime properties cannot hold null, so the IsXNull methods are how
 * this class exposes a null column; they cover the 20 summer columns and the 64 terminal columns.
 * Only those 64 terminal columns can be cleared here, by writing DBNull.Value through the row
 * indexer. Callers that may meet nulls check IsXNull before reading the matching property.
 */
using System;
using System.Data;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    /// The columns of T_MEQUIPMENT and T_MOFFLINE_EQUIPMENT, which are the same 109, for the typed rows
    /// of both DataSets. Each property is a column of its own type; the tables make their columns from them.
    /// </summary>
    public abstract class EquipmentTableRow : TypedDataRow
    {
        /// <summary>
        /// Protected and taking a DataRowBuilder, as DataRow subclasses must, so instances come
        /// from a table's row factory, such as the ones in EquipmentSettingDataSet, and not from
        /// direct construction.
        /// </summary>
        protected EquipmentTableRow(DataRowBuilder builder)
            : base(builder)
        {
        }

        /// <summary>
        /// Get and Set take no column name here, and how a property maps to its column is settled
        /// in TypedDataRow. The IsXNull and SetXNull methods below name their columns by string
        /// literal, so a renamed property must keep those literals in step.
        /// </summary>
        public int EQUIPMENT_ID { get { return Get<int>(); } set { Set(value); } }
        public string CATALOG_NAME { get { return Get<string>(); } set { Set(value); } }
        public string DISP_CATALOG_NAME { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// VERSION_NO is text, so any comparison of two versions is a string comparison and not a
        /// numeric one: ordinally "10" sorts before "9", because '1' comes before '9'.
        /// </summary>
        public string VERSION_NO { get { return Get<string>(); } set { Set(value); } }
        public string EQUIPMENT_NAME { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// A byte holds 0 through 255. Assigning a wider int needs an explicit cast, which in an
        /// unchecked context keeps only the low 8 bits, so 256 becomes 0 and 300 becomes 44.
        /// </summary>
        public byte EQUIPMENT_TYPE { get { return Get<byte>(); } set { Set(value); } }
        /// <summary>
        /// Both addresses are plain strings; these properties do no parsing or format check of
        /// their own.
        /// </summary>
        public string IP_ADDRESS { get { return Get<string>(); } set { Set(value); } }
        public string MAC_ADDRESS { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// Port numbers are int, wider than the 0 to 65535 range of a TCP port, so a value such as
        /// 70000 is not rejected by the property itself.
        /// </summary>
        public int HTTP_PORT_NO { get { return Get<int>(); } set { Set(value); } }
        public int FTP_PORT_NO { get { return Get<int>(); } set { Set(value); } }
        /// <summary>
        /// Zone settings are spread over TIME_ZONE, TIME_ZONE_TYPE and, further down,
        /// TIME_ZONE_AREA and TIME_SYNC. Each is its own column, and setting one leaves the others
        /// as they were.
        /// </summary>
        public int TIME_ZONE { get { return Get<int>(); } set { Set(value); } }
        public byte TIME_ZONE_TYPE { get { return Get<byte>(); } set { Set(value); } }
        /// <summary>
        /// Ten ON/OFF pairs follow, numbered 1 to 10. DateTime cannot be null, so an unset value is
        /// found with IsSUMMER_ON_DATETIMEnNull or IsSUMMER_OFF_DATETIMEnNull rather than by
        /// reading the property. Nothing here ties an ON value to its OFF value.
        /// </summary>
        public DateTime SUMMER_ON_DATETIME1 { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime SUMMER_OFF_DATETIME1 { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime SUMMER_ON_DATETIME2 { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime SUMMER_OFF_DATETIME2 { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime SUMMER_ON_DATETIME3 { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime SUMMER_OFF_DATETIME3 { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime SUMMER_ON_DATETIME4 { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime SUMMER_OFF_DATETIME4 { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime SUMMER_ON_DATETIME5 { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime SUMMER_OFF_DATETIME5 { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime SUMMER_ON_DATETIME6 { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime SUMMER_OFF_DATETIME6 { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime SUMMER_ON_DATETIME7 { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime SUMMER_OFF_DATETIME7 { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime SUMMER_ON_DATETIME8 { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime SUMMER_OFF_DATETIME8 { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime SUMMER_ON_DATETIME9 { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime SUMMER_OFF_DATETIME9 { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime SUMMER_ON_DATETIME10 { get { return Get<DateTime>(); } set { Set(value); } }
        /// <summary>
        /// Pair 10 is the last; neither the properties nor the null checks go past 10.
        /// </summary>
        public DateTime SUMMER_OFF_DATETIME10 { get { return Get<DateTime>(); } set { Set(value); } }
        /// <summary>
        /// These three bool properties can carry only true or false, and this class has no IsNull
        /// check for them, so a DBNull in these columns cannot be told apart through this class.
        /// </summary>
        public bool USE_HTTP_FLG { get { return Get<bool>(); } set { Set(value); } }
        public bool USE_FTP_FLG { get { return Get<bool>(); } set { Set(value); } }
        public bool SSL_FLG { get { return Get<bool>(); } set { Set(value); } }
        /// <summary>
        /// Like every byte column in this class, these two range from 0 to 255 and have no null
        /// check.
        /// </summary>
        public byte LIVE_RESOLUTION_SCREEN1 { get { return Get<byte>(); } set { Set(value); } }
        public byte LIVE_RESOLUTION_SCREEN4 { get { return Get<byte>(); } set { Set(value); } }
        /// <summary>
        /// From here 64 long properties follow, two for each of TERMINAL1 to TERMINAL32, named
        /// CAM1_64 and CAM65_128. A long is exactly 64 bits wide and signed, so a value with its
        /// highest bit set reads back as negative; 1L &lt;&lt; 63, for example, is
        /// -9223372036854775808.
        /// </summary>
        public long TERMINAL1_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        /// <summary>
        /// Each half of a terminal's pair is a separate column; writing one half never changes the
        /// other.
        /// </summary>
        public long TERMINAL1_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL2_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL2_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL3_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL3_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL4_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL4_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL5_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL5_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL6_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL6_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL7_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL7_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL8_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL8_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL9_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL9_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        /// <summary>
        /// Terminal numbers run without gaps from 1 to 32, so terminal n occupies properties 2n-1
        /// and 2n of this run; terminal 10, for example, is the 19th and 20th.
        /// </summary>
        public long TERMINAL10_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL10_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL11_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL11_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL12_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL12_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL13_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL13_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL14_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL14_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL15_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL15_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL16_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL16_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        /// <summary>
        /// Each of these terminal columns also has an IsTERMINALn Null check and a SetTERMINALn
        /// Null clear below, so all 64 can be tested for null and set to null.
        /// </summary>
        public long TERMINAL17_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL17_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL18_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL18_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL19_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL19_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL20_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL20_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL21_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL21_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL22_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL22_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL23_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL23_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL24_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL24_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL25_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL25_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL26_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL26_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL27_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL27_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL28_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL28_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL29_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL29_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL30_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL30_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL31_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL31_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        /// <summary>
        /// TERMINAL32 is the last terminal: the properties, the null checks and the null setters
        /// all stop at 32, so a 33rd terminal needs entries in all three places.
        /// </summary>
        public long TERMINAL32_CAM1_64 { get { return Get<long>(); } set { Set(value); } }
        public long TERMINAL32_CAM65_128 { get { return Get<long>(); } set { Set(value); } }
        /// <summary>
        /// The login id and pass are plain string columns; these properties add no handling of
        /// their own on read or write.
        /// </summary>
        public string EQUIPMENT_LOGIN_ID { get { return Get<string>(); } set { Set(value); } }
        public string EQUIPMENT_LOGIN_PASS { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// AUTO_TRACKING and AUTHENTICATION are bytes, while FOUR_STREAM_MODE, TIME_ZONE_AREA,
        /// TIME_SYNC and FAILOVER_MODE are ints; none of these six has a null check in this class.
        /// </summary>
        public byte AUTO_TRACKING { get { return Get<byte>(); } set { Set(value); } }
        public int FOUR_STREAM_MODE { get { return Get<int>(); } set { Set(value); } }
        public int TIME_ZONE_AREA { get { return Get<int>(); } set { Set(value); } }
        public int TIME_SYNC { get { return Get<int>(); } set { Set(value); } }
        public int FAILOVER_MODE { get { return Get<int>(); } set { Set(value); } }
        public byte AUTHENTICATION { get { return Get<byte>(); } set { Set(value); } }

        /// <summary>
        /// Each check passes its column name to IsNull as a string literal, so the literal must
        /// match the column name exactly, and a misspelling still compiles. The checks cover the 20
        /// summer columns and the 64 terminal columns, 84 in all.
        /// </summary>
        public bool IsSUMMER_ON_DATETIME1Null() { return IsNull("SUMMER_ON_DATETIME1"); }
        /// <summary>
        /// The ON and OFF checks of a pair are independent, so a caller that needs a whole pair
        /// tests both.
        /// </summary>
        public bool IsSUMMER_OFF_DATETIME1Null() { return IsNull("SUMMER_OFF_DATETIME1"); }
        public bool IsSUMMER_ON_DATETIME2Null() { return IsNull("SUMMER_ON_DATETIME2"); }
        public bool IsSUMMER_OFF_DATETIME2Null() { return IsNull("SUMMER_OFF_DATETIME2"); }
        public bool IsSUMMER_ON_DATETIME3Null() { return IsNull("SUMMER_ON_DATETIME3"); }
        public bool IsSUMMER_OFF_DATETIME3Null() { return IsNull("SUMMER_OFF_DATETIME3"); }
        public bool IsSUMMER_ON_DATETIME4Null() { return IsNull("SUMMER_ON_DATETIME4"); }
        public bool IsSUMMER_OFF_DATETIME4Null() { return IsNull("SUMMER_OFF_DATETIME4"); }
        public bool IsSUMMER_ON_DATETIME5Null() { return IsNull("SUMMER_ON_DATETIME5"); }
        public bool IsSUMMER_OFF_DATETIME5Null() { return IsNull("SUMMER_OFF_DATETIME5"); }
        public bool IsSUMMER_ON_DATETIME6Null() { return IsNull("SUMMER_ON_DATETIME6"); }
        public bool IsSUMMER_OFF_DATETIME6Null() { return IsNull("SUMMER_OFF_DATETIME6"); }
        public bool IsSUMMER_ON_DATETIME7Null() { return IsNull("SUMMER_ON_DATETIME7"); }
        public bool IsSUMMER_OFF_DATETIME7Null() { return IsNull("SUMMER_OFF_DATETIME7"); }
        public bool IsSUMMER_ON_DATETIME8Null() { return IsNull("SUMMER_ON_DATETIME8"); }
        public bool IsSUMMER_OFF_DATETIME8Null() { return IsNull("SUMMER_OFF_DATETIME8"); }
        public bool IsSUMMER_ON_DATETIME9Null() { return IsNull("SUMMER_ON_DATETIME9"); }
        public bool IsSUMMER_OFF_DATETIME9Null() { return IsNull("SUMMER_OFF_DATETIME9"); }
        public bool IsSUMMER_ON_DATETIME10Null() { return IsNull("SUMMER_ON_DATETIME10"); }
        /// <summary>
        /// The summer checks end at pair 10, matching the ten pairs of properties.
        /// </summary>
        public bool IsSUMMER_OFF_DATETIME10Null() { return IsNull("SUMMER_OFF_DATETIME10"); }
        /// <summary>
        /// Each terminal column gets its own check from here, in the same order as the properties:
        /// CAM1_64 then CAM65_128 for each terminal from 1 to 32.
        /// </summary>
        public bool IsTERMINAL1_CAM1_64Null() { return IsNull("TERMINAL1_CAM1_64"); }
        public bool IsTERMINAL1_CAM65_128Null() { return IsNull("TERMINAL1_CAM65_128"); }
        public bool IsTERMINAL2_CAM1_64Null() { return IsNull("TERMINAL2_CAM1_64"); }
        public bool IsTERMINAL2_CAM65_128Null() { return IsNull("TERMINAL2_CAM65_128"); }
        public bool IsTERMINAL3_CAM1_64Null() { return IsNull("TERMINAL3_CAM1_64"); }
        public bool IsTERMINAL3_CAM65_128Null() { return IsNull("TERMINAL3_CAM65_128"); }
        public bool IsTERMINAL4_CAM1_64Null() { return IsNull("TERMINAL4_CAM1_64"); }
        public bool IsTERMINAL4_CAM65_128Null() { return IsNull("TERMINAL4_CAM65_128"); }
        public bool IsTERMINAL5_CAM1_64Null() { return IsNull("TERMINAL5_CAM1_64"); }
        public bool IsTERMINAL5_CAM65_128Null() { return IsNull("TERMINAL5_CAM65_128"); }
        public bool IsTERMINAL6_CAM1_64Null() { return IsNull("TERMINAL6_CAM1_64"); }
        public bool IsTERMINAL6_CAM65_128Null() { return IsNull("TERMINAL6_CAM65_128"); }
        public bool IsTERMINAL7_CAM1_64Null() { return IsNull("TERMINAL7_CAM1_64"); }
        public bool IsTERMINAL7_CAM65_128Null() { return IsNull("TERMINAL7_CAM65_128"); }
        public bool IsTERMINAL8_CAM1_64Null() { return IsNull("TERMINAL8_CAM1_64"); }
        public bool IsTERMINAL8_CAM65_128Null() { return IsNull("TERMINAL8_CAM65_128"); }
        public bool IsTERMINAL9_CAM1_64Null() { return IsNull("TERMINAL9_CAM1_64"); }
        public bool IsTERMINAL9_CAM65_128Null() { return IsNull("TERMINAL9_CAM65_128"); }
        /// <summary>
        /// Because the properties are long, a null terminal column and one holding 0 are different
        /// stored states, and these checks are how this class tells them apart.
        /// </summary>
        public bool IsTERMINAL10_CAM1_64Null() { return IsNull("TERMINAL10_CAM1_64"); }
        public bool IsTERMINAL10_CAM65_128Null() { return IsNull("TERMINAL10_CAM65_128"); }
        public bool IsTERMINAL11_CAM1_64Null() { return IsNull("TERMINAL11_CAM1_64"); }
        public bool IsTERMINAL11_CAM65_128Null() { return IsNull("TERMINAL11_CAM65_128"); }
        public bool IsTERMINAL12_CAM1_64Null() { return IsNull("TERMINAL12_CAM1_64"); }
        public bool IsTERMINAL12_CAM65_128Null() { return IsNull("TERMINAL12_CAM65_128"); }
        public bool IsTERMINAL13_CAM1_64Null() { return IsNull("TERMINAL13_CAM1_64"); }
        public bool IsTERMINAL13_CAM65_128Null() { return IsNull("TERMINAL13_CAM65_128"); }
        public bool IsTERMINAL14_CAM1_64Null() { return IsNull("TERMINAL14_CAM1_64"); }
        public bool IsTERMINAL14_CAM65_128Null() { return IsNull("TERMINAL14_CAM65_128"); }
        public bool IsTERMINAL15_CAM1_64Null() { return IsNull("TERMINAL15_CAM1_64"); }
        public bool IsTERMINAL15_CAM65_128Null() { return IsNull("TERMINAL15_CAM65_128"); }
        public bool IsTERMINAL16_CAM1_64Null() { return IsNull("TERMINAL16_CAM1_64"); }
        public bool IsTERMINAL16_CAM65_128Null() { return IsNull("TERMINAL16_CAM65_128"); }
        public bool IsTERMINAL17_CAM1_64Null() { return IsNull("TERMINAL17_CAM1_64"); }
        public bool IsTERMINAL17_CAM65_128Null() { return IsNull("TERMINAL17_CAM65_128"); }
        public bool IsTERMINAL18_CAM1_64Null() { return IsNull("TERMINAL18_CAM1_64"); }
        public bool IsTERMINAL18_CAM65_128Null() { return IsNull("TERMINAL18_CAM65_128"); }
        public bool IsTERMINAL19_CAM1_64Null() { return IsNull("TERMINAL19_CAM1_64"); }
        public bool IsTERMINAL19_CAM65_128Null() { return IsNull("TERMINAL19_CAM65_128"); }
        public bool IsTERMINAL20_CAM1_64Null() { return IsNull("TERMINAL20_CAM1_64"); }
        public bool IsTERMINAL20_CAM65_128Null() { return IsNull("TERMINAL20_CAM65_128"); }
        public bool IsTERMINAL21_CAM1_64Null() { return IsNull("TERMINAL21_CAM1_64"); }
        public bool IsTERMINAL21_CAM65_128Null() { return IsNull("TERMINAL21_CAM65_128"); }
        public bool IsTERMINAL22_CAM1_64Null() { return IsNull("TERMINAL22_CAM1_64"); }
        public bool IsTERMINAL22_CAM65_128Null() { return IsNull("TERMINAL22_CAM65_128"); }
        public bool IsTERMINAL23_CAM1_64Null() { return IsNull("TERMINAL23_CAM1_64"); }
        public bool IsTERMINAL23_CAM65_128Null() { return IsNull("TERMINAL23_CAM65_128"); }
        public bool IsTERMINAL24_CAM1_64Null() { return IsNull("TERMINAL24_CAM1_64"); }
        public bool IsTERMINAL24_CAM65_128Null() { return IsNull("TERMINAL24_CAM65_128"); }
        public bool IsTERMINAL25_CAM1_64Null() { return IsNull("TERMINAL25_CAM1_64"); }
        public bool IsTERMINAL25_CAM65_128Null() { return IsNull("TERMINAL25_CAM65_128"); }
        public bool IsTERMINAL26_CAM1_64Null() { return IsNull("TERMINAL26_CAM1_64"); }
        public bool IsTERMINAL26_CAM65_128Null() { return IsNull("TERMINAL26_CAM65_128"); }
        public bool IsTERMINAL27_CAM1_64Null() { return IsNull("TERMINAL27_CAM1_64"); }
        public bool IsTERMINAL27_CAM65_128Null() { return IsNull("TERMINAL27_CAM65_128"); }
        public bool IsTERMINAL28_CAM1_64Null() { return IsNull("TERMINAL28_CAM1_64"); }
        public bool IsTERMINAL28_CAM65_128Null() { return IsNull("TERMINAL28_CAM65_128"); }
        public bool IsTERMINAL29_CAM1_64Null() { return IsNull("TERMINAL29_CAM1_64"); }
        public bool IsTERMINAL29_CAM65_128Null() { return IsNull("TERMINAL29_CAM65_128"); }
        public bool IsTERMINAL30_CAM1_64Null() { return IsNull("TERMINAL30_CAM1_64"); }
        public bool IsTERMINAL30_CAM65_128Null() { return IsNull("TERMINAL30_CAM65_128"); }
        public bool IsTERMINAL31_CAM1_64Null() { return IsNull("TERMINAL31_CAM1_64"); }
        public bool IsTERMINAL31_CAM65_128Null() { return IsNull("TERMINAL31_CAM65_128"); }
        public bool IsTERMINAL32_CAM1_64Null() { return IsNull("TERMINAL32_CAM1_64"); }
        /// <summary>
        /// Last of the 84 checks; there is none beyond TERMINAL32.
        /// </summary>
        public bool IsTERMINAL32_CAM65_128Null() { return IsNull("TERMINAL32_CAM65_128"); }

        /// <summary>
        /// Each setter writes DBNull.Value through the row's string indexer, which DataRow
        /// provides. That indexer throws ArgumentException when no column has the name and
        /// NoNullAllowedException when the column disallows nulls, so a clear can fail at run time.
        /// On a row that sits in a table, the write is recorded like any edit, so an Unchanged row
        /// becomes Modified until AcceptChanges.
        /// </summary>
        public void SetTERMINAL1_CAM1_64Null() { this["TERMINAL1_CAM1_64"] = DBNull.Value; }
        /// <summary>
        /// A later assignment to the matching property writes that column again and replaces the
        /// DBNull.
        /// </summary>
        public void SetTERMINAL1_CAM65_128Null() { this["TERMINAL1_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL2_CAM1_64Null() { this["TERMINAL2_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL2_CAM65_128Null() { this["TERMINAL2_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL3_CAM1_64Null() { this["TERMINAL3_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL3_CAM65_128Null() { this["TERMINAL3_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL4_CAM1_64Null() { this["TERMINAL4_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL4_CAM65_128Null() { this["TERMINAL4_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL5_CAM1_64Null() { this["TERMINAL5_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL5_CAM65_128Null() { this["TERMINAL5_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL6_CAM1_64Null() { this["TERMINAL6_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL6_CAM65_128Null() { this["TERMINAL6_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL7_CAM1_64Null() { this["TERMINAL7_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL7_CAM65_128Null() { this["TERMINAL7_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL8_CAM1_64Null() { this["TERMINAL8_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL8_CAM65_128Null() { this["TERMINAL8_CAM65_128"] = DBNull.Value; }
        /// <summary>
        /// Clearing one half of a terminal's pair leaves the other half's value in place. Emptying
        /// terminal 9 entirely takes both SetTERMINAL9_CAM1_64Null and SetTERMINAL9_CAM65_128Null.
        /// </summary>
        public void SetTERMINAL9_CAM1_64Null() { this["TERMINAL9_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL9_CAM65_128Null() { this["TERMINAL9_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL10_CAM1_64Null() { this["TERMINAL10_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL10_CAM65_128Null() { this["TERMINAL10_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL11_CAM1_64Null() { this["TERMINAL11_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL11_CAM65_128Null() { this["TERMINAL11_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL12_CAM1_64Null() { this["TERMINAL12_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL12_CAM65_128Null() { this["TERMINAL12_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL13_CAM1_64Null() { this["TERMINAL13_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL13_CAM65_128Null() { this["TERMINAL13_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL14_CAM1_64Null() { this["TERMINAL14_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL14_CAM65_128Null() { this["TERMINAL14_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL15_CAM1_64Null() { this["TERMINAL15_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL15_CAM65_128Null() { this["TERMINAL15_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL16_CAM1_64Null() { this["TERMINAL16_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL16_CAM65_128Null() { this["TERMINAL16_CAM65_128"] = DBNull.Value; }
        /// <summary>
        /// There are exactly 64 setters, one for each terminal column. This class offers no null
        /// setter for the summer, flag or remaining columns, so those are nulled only by writing
        /// the indexer directly.
        /// </summary>
        public void SetTERMINAL17_CAM1_64Null() { this["TERMINAL17_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL17_CAM65_128Null() { this["TERMINAL17_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL18_CAM1_64Null() { this["TERMINAL18_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL18_CAM65_128Null() { this["TERMINAL18_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL19_CAM1_64Null() { this["TERMINAL19_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL19_CAM65_128Null() { this["TERMINAL19_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL20_CAM1_64Null() { this["TERMINAL20_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL20_CAM65_128Null() { this["TERMINAL20_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL21_CAM1_64Null() { this["TERMINAL21_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL21_CAM65_128Null() { this["TERMINAL21_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL22_CAM1_64Null() { this["TERMINAL22_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL22_CAM65_128Null() { this["TERMINAL22_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL23_CAM1_64Null() { this["TERMINAL23_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL23_CAM65_128Null() { this["TERMINAL23_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL24_CAM1_64Null() { this["TERMINAL24_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL24_CAM65_128Null() { this["TERMINAL24_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL25_CAM1_64Null() { this["TERMINAL25_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL25_CAM65_128Null() { this["TERMINAL25_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL26_CAM1_64Null() { this["TERMINAL26_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL26_CAM65_128Null() { this["TERMINAL26_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL27_CAM1_64Null() { this["TERMINAL27_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL27_CAM65_128Null() { this["TERMINAL27_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL28_CAM1_64Null() { this["TERMINAL28_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL28_CAM65_128Null() { this["TERMINAL28_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL29_CAM1_64Null() { this["TERMINAL29_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL29_CAM65_128Null() { this["TERMINAL29_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL30_CAM1_64Null() { this["TERMINAL30_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL30_CAM65_128Null() { this["TERMINAL30_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL31_CAM1_64Null() { this["TERMINAL31_CAM1_64"] = DBNull.Value; }
        public void SetTERMINAL31_CAM65_128Null() { this["TERMINAL31_CAM65_128"] = DBNull.Value; }
        public void SetTERMINAL32_CAM1_64Null() { this["TERMINAL32_CAM1_64"] = DBNull.Value; }
        /// <summary>
        /// Last setter, for the CAM65_128 column of TERMINAL32; the setters match the 64 terminal
        /// properties and their checks one to one.
        /// </summary>
        public void SetTERMINAL32_CAM65_128Null() { this["TERMINAL32_CAM65_128"] = DBNull.Value; }
    }
}
