using System;
using System.Data;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    /// A row of a typed DataSet written by hand: a column property reads and writes the column of
    /// its own name, and reading a DBNull throws StrongTypingException, as a generated row does.
    /// </summary>
    public abstract class TypedDataRow : DataRow
    {
        protected TypedDataRow(DataRowBuilder builder)
            : base(builder)
        {
        }

        protected T Get<T>([CallerMemberName] string column = null)
        {
            try
            {
                return (T)this[column];
            }
            catch (InvalidCastException e)
            {
                throw new StrongTypingException("The value for column '" + column + "' in table '" + Table.TableName + "' is DBNull.", e);
            }
        }

        protected void Set(object value, [CallerMemberName] string column = null)
        {
            this[column] = value;
        }
    }

    /// <summary>
    /// A table of a typed DataSet written by hand. Its columns are the column properties that the
    /// row's base class (EquipmentTableRow or CameraTableRow) declares, so the online table and its
    /// offline twin share one list.
    /// </summary>
    public abstract class TypedDataTable<TRow> : DataTable where TRow : TypedDataRow
    {
        private readonly Func<DataRowBuilder, TRow> _newRow;

        protected TypedDataTable(string tableName, string keyColumn, Func<DataRowBuilder, TRow> newRow)
            : base(tableName)
        {
            _newRow = newRow;
            foreach (PropertyInfo column in typeof(TRow).BaseType.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                Columns.Add(column.Name, column.PropertyType);
            }
            PrimaryKey = new[] { Columns[keyColumn] };
        }

        public TRow this[int index]
        {
            get { return (TRow)Rows[index]; }
        }

        protected override Type GetRowType()
        {
            return typeof(TRow);
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return _newRow(builder);
        }
    }
}
