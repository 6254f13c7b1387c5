/*
 * Base of the typed camera rows of both tables. Each property reads or writes one column of the
 * underlying DataRow through Get and Set of TypedDataRow, with the CLR type that column holds. The
 * class is abstract and its constructor is protected, so rows exist only as instances of derived
 * row classes.
 */
using System;
using System.Data;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    /// The columns of T_MCAMERA and T_MOFFLINE_CAMERA, which are the same 37, for the typed rows of both
    /// DataSets. Each property is a column of its own type; the tables make their columns from them.
    /// </summary>
    public abstract class CameraTableRow : TypedDataRow
    {
        /// <summary>
        /// ADO.NET passes the DataRowBuilder when a DataTable creates a row, so this constructor is
        /// reached through the table's NewRow rather than called directly.
        /// </summary>
        protected CameraTableRow(DataRowBuilder builder)
            : base(builder)
        {
        }

        /// <summary>
        /// When UpdateEquipmentInfo finds a row Added, the row carries a temporary negative value
        /// here. That value is replaced from the Equip numbering and copied back to the matching
        /// camera model.
        /// </summary>
        public int CAMERA_ID { get { return Get<int>(); } set { Set(value); } }
        public string CAMERA_NAME { get { return Get<string>(); } set { Set(value); } }
        public short CHANNEL_ID { get { return Get<short>(); } set { Set(value); } }
        /// <summary>
        /// Links the camera to its T_MEQUIPMENT row. GetEquipmentInfoAllList groups cameras under
        /// their equipment by this column, and the update and the delete load cameras by it.
        /// </summary>
        public int EQUIPMENT_ID { get { return Get<int>(); } set { Set(value); } }
        public string CATALOG_NAME { get { return Get<string>(); } set { Set(value); } }
        public string DISP_CATALOG_NAME { get { return Get<string>(); } set { Set(value); } }
        public short ENC_CHANNEL_ID { get { return Get<short>(); } set { Set(value); } }
        public string VERSION_NO { get { return Get<string>(); } set { Set(value); } }
        public string CAMERA_LOG_ID { get { return Get<string>(); } set { Set(value); } }
        public string CAMERA_LOG_PASS { get { return Get<string>(); } set { Set(value); } }
        public string IP_ADDRESS { get { return Get<string>(); } set { Set(value); } }
        public int HTTP_PORT_NO { get { return Get<int>(); } set { Set(value); } }
        public int FTP_PORT_NO { get { return Get<int>(); } set { Set(value); } }
        public byte GET_TARGET { get { return Get<byte>(); } set { Set(value); } }
        public byte PAN_TILT_TYPE { get { return Get<byte>(); } set { Set(value); } }
        public int TIME_ZONE { get { return Get<int>(); } set { Set(value); } }
        public byte RESOLUTION_TYPE { get { return Get<byte>(); } set { Set(value); } }
        public float FRAME_RATE { get { return Get<float>(); } set { Set(value); } }
        public byte COMPRESS_TYPE { get { return Get<byte>(); } set { Set(value); } }
        public int AUDIO_BIT_RATE { get { return Get<int>(); } set { Set(value); } }
        public int AUDIO_INTERVAL { get { return Get<int>(); } set { Set(value); } }
        public byte STREAM_TYPE { get { return Get<byte>(); } set { Set(value); } }
        public byte INTERNET_MODE_TYPE { get { return Get<byte>(); } set { Set(value); } }
        public byte SSL { get { return Get<byte>(); } set { Set(value); } }
        public byte CIPHER { get { return Get<byte>(); } set { Set(value); } }
        public string CIPHER_KEY { get { return Get<string>(); } set { Set(value); } }
        public byte AUTO_TRACKING { get { return Get<byte>(); } set { Set(value); } }
        public int FOUR_STREAM_MODE { get { return Get<int>(); } set { Set(value); } }
        public string FOUR_STREAM_CHANNEL_NAME { get { return Get<string>(); } set { Set(value); } }
        public byte MIKAMI { get { return Get<byte>(); } set { Set(value); } }
        public int PCMOR_ENABLE_FLG { get { return Get<int>(); } set { Set(value); } }
        public int PCMOR_INITIAL_LEARN { get { return Get<int>(); } set { Set(value); } }
        public int PCMOR_NORMAL_LEARN { get { return Get<int>(); } set { Set(value); } }
        public int ALLOC_ID { get { return Get<int>(); } set { Set(value); } }
        public byte AUTHENTICATION { get { return Get<byte>(); } set { Set(value); } }
        /// <summary>
        /// UpdateEquipmentInfo sets this only on rows it finds Added, using the single time it
        /// takes per call.
        /// </summary>
        public DateTime INS_DATETIME { get { return Get<DateTime>(); } set { Set(value); } }
        /// <summary>
        /// Set on every camera row that is not Deleted during an update, so an unchanged camera row
        /// is also written again when its equipment is saved.
        /// </summary>
        public DateTime UPD_DATETIME { get { return Get<DateTime>(); } set { Set(value); } }

        /// <summary>
        /// Looks the column up by this text, so the string has to stay equal to the column's name.
        /// </summary>
        public bool IsFOUR_STREAM_CHANNEL_NAMENull() { return IsNull("FOUR_STREAM_CHANNEL_NAME"); }
    }
}
