using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Security.Cryptography;
using System.Text;
using Lorvolin.Bus.Asx.FW.DBConnectionLib;

namespace Lorvolin.Bus.Asx.Logic.AsDB
{
    /// <summary>Helpers shared by the classes that read and write asdb.db.</summary>
    public static class DBCommon
    {
        /// <summary>
        /// Takes the next ID of a numbering in T_MUNIQUE_ID, inside the connection's transaction.
        /// The ID is above every EQUIPMENT_ID and CAMERA_ID already stored, so numbers of rows that
        /// came in by an import are never given twice.
        /// </summary>
        public static int GetNextId(SQLiteDBConnection connection, UniqueIdNumberingTable table)
        {
            SQLiteCommand select = new SQLiteCommand(
                "SELECT MAX(IFNULL((SELECT NEXT_ID FROM T_MUNIQUE_ID WHERE TABLE_NUM = @tableNum), 1), " +
                "IFNULL((SELECT MAX(EQUIPMENT_ID) FROM T_MEQUIPMENT), 0) + 1, IFNULL((SELECT MAX(CAMERA_ID) FROM T_MCAMERA), 0) + 1)");
            select.Parameters.AddWithValue("@tableNum", (int)table);
            int id;
            using (SQLiteDataReader reader = connection.ExecQuery(select, 0, 1000))
            {
                reader.Read();
                id = Convert.ToInt32(reader[0]);
            }
            SQLiteCommand update = new SQLiteCommand("INSERT OR REPLACE INTO T_MUNIQUE_ID (TABLE_NUM, NEXT_ID) VALUES (@tableNum, @nextId)");
            update.Parameters.AddWithValue("@tableNum", (int)table);
            update.Parameters.AddWithValue("@nextId", id + 1);
            connection.ExecCommand(update, 0, 1000);
            return id;
        }

        /// <summary>Key and IV of the Triple-DES form in which passwords and cipher keys are stored.</summary>
        private static readonly byte[] TDesKey = Encoding.ASCII.GetBytes("Lorvolin.Bus.Asx.AsDB.Ky");
        private static readonly byte[] TDesIV = Encoding.ASCII.GetBytes("AsDB.IV8");

        /// <summary>Encrypts a text with Triple-DES into the Base64 form that asdb.db stores.</summary>
        public static void StringToTDes(string plain, out string stored)
        {
            stored = Convert.ToBase64String(TransformTDes(Encoding.UTF8.GetBytes(plain), true));
        }

        /// <summary>
        /// Decrypts a text that StringToTDes made. Throws on a text that is not in that form
        /// (not Base64, wrong length or padding, or not UTF-8 after decrypting).
        /// </summary>
        public static void TDesToString(string stored, out string plain)
        {
            plain = new UTF8Encoding(false, true).GetString(TransformTDes(Convert.FromBase64String(stored), false));
        }

        private static byte[] TransformTDes(byte[] data, bool encrypt)
        {
            using (TripleDES tdes = TripleDES.Create())
            using (ICryptoTransform transform = encrypt ? tdes.CreateEncryptor(TDesKey, TDesIV) : tdes.CreateDecryptor(TDesKey, TDesIV))
            {
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }

        /// <summary>Runs the query in a transaction of its own on asdb.db (asuserdb.db) and maps each row.</summary>
        public static List<T> Query<T>(SQLiteCommand command, Func<SQLiteDataReader, T> map, bool userDatabase)
        {
            List<T> rows = null;
            SQLiteDBConnection.ExecTransCommand(connection => rows = Read(connection, command, map), 0, 1000, userDatabase);
            return rows;
        }

        /// <summary>Runs the query on the connection and maps each row.</summary>
        public static List<T> Read<T>(SQLiteDBConnection connection, SQLiteCommand command, Func<SQLiteDataReader, T> map)
        {
            List<T> rows = new List<T>();
            using (SQLiteDataReader reader = connection.ExecQuery(command, 0, 1000))
            {
                while (reader.Read())
                {
                    rows.Add(map(reader));
                }
            }
            return rows;
        }

        /// <summary>The first of the rows (a new T when there is none); BadCommonF when there is none.</summary>
        public static RetValue First<T>(List<T> rows, out T row) where T : new()
        {
            row = rows.Count == 0 ? new T() : rows[0];
            return rows.Count == 0 ? RetValue.BadCommonF : RetValue.NORMAL;
        }

        /// <summary>Runs the commands in one transaction of their own on asdb.db (asuserdb.db).</summary>
        public static void Execute(bool userDatabase, params SQLiteCommand[] commands)
        {
            SQLiteDBConnection.ExecTransCommand(connection =>
            {
                foreach (SQLiteCommand command in commands)
                {
                    connection.ExecCommand(command, 0, 1000);
                }
            }, 0, 1000, userDatabase);
        }
    }
}
