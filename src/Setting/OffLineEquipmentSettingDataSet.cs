/*
 * Typed DataSet over two asdb.db tables, T_MOFFLINE_EQUIPMENT and T_MOFFLINE_CAMERA. Each table is
 * a TypedDataTable given its table name, a column name (EQUIPMENT_ID or CAMERA_ID) and a factory
 * that wraps a DataRowBuilder in the table's row type.
 */
using System.Data;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>Typed DataSet of the equipment registered offline: T_MOFFLINE_EQUIPMENT and T_MOFFLINE_CAMERA of asdb.db.</summary>
    public class OffLineEquipmentSettingDataSet : DataSet
    {
        public OffLineEquipmentSettingDataSet()
            : base("OffLineEquipmentSettingDataSet")
        {
            T_MOFFLINE_EQUIPMENT = new T_MOFFLINE_EQUIPMENTDataTable();
            T_MOFFLINE_CAMERA = new T_MOFFLINE_CAMERADataTable();
            // Both tables join the set here, so they exist from construction. Their names are what
            // SQLiteTableAdapter puts into its SQL, so they must match the asdb.db tables.
            Tables.Add(T_MOFFLINE_EQUIPMENT);
            Tables.Add(T_MOFFLINE_CAMERA);
        }

        public T_MOFFLINE_EQUIPMENTDataTable T_MOFFLINE_EQUIPMENT { get; private set; }

        public T_MOFFLINE_CAMERADataTable T_MOFFLINE_CAMERA { get; private set; }

        public class T_MOFFLINE_EQUIPMENTDataTable : TypedDataTable<T_MOFFLINE_EQUIPMENTRow>
        {
            public T_MOFFLINE_EQUIPMENTDataTable()
                : base("T_MOFFLINE_EQUIPMENT", "EQUIPMENT_ID", builder => new T_MOFFLINE_EQUIPMENTRow(builder))
            {
            }
        }

        public class T_MOFFLINE_CAMERADataTable : TypedDataTable<T_MOFFLINE_CAMERARow>
        {
            public T_MOFFLINE_CAMERADataTable()
                : base("T_MOFFLINE_CAMERA", "CAMERA_ID", builder => new T_MOFFLINE_CAMERARow(builder))
            {
            }

            public DataColumn CHANNEL_IDColumn
            {
                // The string indexer of Columns gives null when the table has no CHANNEL_ID
                // column.
                get { return Columns["CHANNEL_ID"]; }
            }

            public T_MOFFLINE_CAMERARow NewT_MOFFLINE_CAMERARow()
            {
                // The cast works only when NewRow builds its rows through the factory passed to
                // the base constructor.
                return (T_MOFFLINE_CAMERARow)NewRow();
            }

            public void AddT_MOFFLINE_CAMERARow(T_MOFFLINE_CAMERARow row)
            {
                Rows.Add(row);
            }
        }

        public class T_MOFFLINE_EQUIPMENTRow : EquipmentTableRow
        {
            internal T_MOFFLINE_EQUIPMENTRow(DataRowBuilder builder)
                : base(builder)
            {
            }
        }

        public class T_MOFFLINE_CAMERARow : CameraTableRow
        {
            internal T_MOFFLINE_CAMERARow(DataRowBuilder builder)
                : base(builder)
            {
            }
        }
    }
}
