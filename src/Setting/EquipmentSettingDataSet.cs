/*
 * Builds an in-memory DataSet holding two typed tables, one keyed on EQUIPMENT_ID and one on
 * CAMERA_ID. Their rows take their columns from EquipmentTableRow and CameraTableRow. Each table
 * hands its base a factory that wraps the DataRowBuilder, so rows the table creates come out as
 * the nested typed row classes. The two adapters are each typed on one of these tables and receive
 * an SQLiteDBConnection when they are built.
 */
using System.Data;
using Lorvolin.Bus.Asx.FW.DBConnectionLib;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>Typed DataSet of the registered equipment: T_MEQUIPMENT and T_MCAMERA of asdb.db.</summary>
    public class EquipmentSettingDataSet : DataSet
    {
        public EquipmentSettingDataSet()
            : base("EquipmentSettingDataSet")
        {
            // Both properties are filled before Tables.Add, so neither is null once the
            // constructor returns, and both tables are new, so neither already belongs to another
            // DataSet.
            T_MEQUIPMENT = new T_MEQUIPMENTDataTable();
            T_MCAMERA = new T_MCAMERADataTable();
            Tables.Add(T_MEQUIPMENT);
            Tables.Add(T_MCAMERA);
        }

        public T_MEQUIPMENTDataTable T_MEQUIPMENT { get; private set; }

        public T_MCAMERADataTable T_MCAMERA { get; private set; }

        public class T_MEQUIPMENTDataTable : TypedDataTable<T_MEQUIPMENTRow>
        {
            public T_MEQUIPMENTDataTable()
                : base("T_MEQUIPMENT", "EQUIPMENT_ID", builder => new T_MEQUIPMENTRow(builder))
            {
            }
        }

        public class T_MCAMERADataTable : TypedDataTable<T_MCAMERARow>
        {
            public T_MCAMERADataTable()
                : base("T_MCAMERA", "CAMERA_ID", builder => new T_MCAMERARow(builder))
            {
            }

            public DataColumn CHANNEL_IDColumn
            {
                // The string indexer of DataColumnCollection returns null, not an exception, when
                // no column has that name.
                get { return Columns["CHANNEL_ID"]; }
            }

            /// <summary>
            /// The cast holds because the factory passed to the base constructor builds
            /// T_MCAMERARow. NewRow gives a detached row that counts in Rows only after
            /// AddT_MCAMERARow.
            /// </summary>
            public T_MCAMERARow NewT_MCAMERARow()
            {
                return (T_MCAMERARow)NewRow();
            }

            public void AddT_MCAMERARow(T_MCAMERARow row)
            {
                // Rows.Add throws if the row already belongs to a table, so each new row can be
                // added once.
                Rows.Add(row);
            }
        }

        public class T_MEQUIPMENTRow : EquipmentTableRow
        {
            /// <summary>
            /// The constructor is internal, so code outside this assembly gets these rows only
            /// through the table.
            /// </summary>
            internal T_MEQUIPMENTRow(DataRowBuilder builder)
                : base(builder)
            {
            }
        }

        public class T_MCAMERARow : CameraTableRow
        {
            internal T_MCAMERARow(DataRowBuilder builder)
                : base(builder)
            {
            }
        }
    }
}

namespace Lorvolin.Bus.Asx.Logic.Setting.EquipmentSettingDataSetTableAdapters
{
    /// <summary>Reads and writes T_MEQUIPMENT.</summary>
    public class T_MEQUIPMENTTableAdapter : SQLiteTableAdapter<EquipmentSettingDataSet.T_MEQUIPMENTDataTable>
    {
        public T_MEQUIPMENTTableAdapter(SQLiteDBConnection connection)
            : base(connection)
        {
        }
    }

    /// <summary>Reads and writes T_MCAMERA.</summary>
    public class T_MCAMERATableAdapter : SQLiteTableAdapter<EquipmentSettingDataSet.T_MCAMERADataTable>
    {
        public T_MCAMERATableAdapter(SQLiteDBConnection connection)
            : base(connection)
        {
        }
    }
}
