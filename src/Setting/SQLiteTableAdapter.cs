using System.Data;
using System.Data.SQLite;
using System.Linq;
using Lorvolin.Bus.Asx.FW.DBConnectionLib;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    /// The table adapter of a typed DataSet table: fills it from the asdb.db table of the same name
    /// and writes its changes back, on an open SQLiteDBConnection and inside its transaction.
    /// </summary>
    public abstract class SQLiteTableAdapter<TTable> where TTable : DataTable
    {
        private readonly SQLiteDBConnection _connection;

        protected SQLiteTableAdapter(SQLiteDBConnection connection)
        {
            _connection = connection;
        }

        /// <summary>Adds every row of the table; returns the number of rows read.</summary>
        public int Fill(TTable dataTable)
        {
            return Fill(dataTable, new SQLiteCommand(SelectText(dataTable)));
        }

        /// <summary>Adds the rows of one equipment (EQUIPMENT_ID); returns the number of rows read.</summary>
        public int FillByEQUIPMENT_ID(TTable dataTable, int equipmentId)
        {
            SQLiteCommand command = new SQLiteCommand(SelectText(dataTable) + " WHERE EQUIPMENT_ID = @EQUIPMENT_ID");
            command.Parameters.AddWithValue("@EQUIPMENT_ID", equipmentId);
            return Fill(dataTable, command);
        }

        /// <summary>
        /// Deletes, updates and inserts the changed rows (in that order, by the primary key), then
        /// accepts the changes; returns the number of rows written.
        /// </summary>
        public int Update(TTable dataTable)
        {
            string[] names = ColumnNames(dataTable);
            string key = dataTable.PrimaryKey[0].ColumnName;
            string where = " WHERE " + key + " = @Original_" + key;
            string[] texts =
            {
                "DELETE FROM " + dataTable.TableName + where,
                "UPDATE " + dataTable.TableName + " SET " + string.Join(", ", names.Select(name => name + " = @" + name)) + where,
                "INSERT INTO " + dataTable.TableName + " (" + string.Join(", ", names) + ") VALUES (@" + string.Join(", @", names) + ")",
            };
            DataRowState[] states = { DataRowState.Deleted, DataRowState.Modified, DataRowState.Added };
            int count = 0;
            for (int i = 0; i < states.Length; i++)
            {
                foreach (DataRow row in dataTable.Rows.Cast<DataRow>().Where(row => row.RowState == states[i]).ToList())
                {
                    SQLiteCommand command = new SQLiteCommand(texts[i]);
                    if (states[i] != DataRowState.Added)
                    {
                        command.Parameters.AddWithValue("@Original_" + key, row[key, DataRowVersion.Original]);
                    }
                    if (states[i] != DataRowState.Deleted)
                    {
                        foreach (string name in names)
                        {
                            command.Parameters.AddWithValue("@" + name, row[name]);
                        }
                    }
                    count += _connection.ExecCommand(command, 0, 1000);
                }
            }
            dataTable.AcceptChanges();
            return count;
        }

        private int Fill(TTable dataTable, SQLiteCommand command)
        {
            int count = 0;
            using (SQLiteDataReader reader = _connection.ExecQuery(command, 0, 1000))
            {
                while (reader.Read())
                {
                    DataRow row = dataTable.NewRow();
                    foreach (DataColumn column in dataTable.Columns)
                    {
                        row[column] = reader[column.ColumnName];
                    }
                    dataTable.Rows.Add(row);
                    row.AcceptChanges();
                    count++;
                }
            }
            return count;
        }

        private static string SelectText(TTable dataTable)
        {
            return "SELECT " + string.Join(", ", ColumnNames(dataTable)) + " FROM " + dataTable.TableName;
        }

        private static string[] ColumnNames(TTable dataTable)
        {
            return dataTable.Columns.Cast<DataColumn>().Select(column => column.ColumnName).ToArray();
        }
    }
}
