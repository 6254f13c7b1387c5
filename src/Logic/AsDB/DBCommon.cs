using System;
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
    }
}
