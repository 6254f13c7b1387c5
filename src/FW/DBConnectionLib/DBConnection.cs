using System;
using System.Security;
using Lorvolin.Bus.Asx.FW.Common;

namespace Lorvolin.Bus.Asx.FW.DBConnectionLib
{
    /// <summary>The product's SQLite databases and their connection strings.</summary>
    public static class DBConnection
    {
        /// <summary>The folder of the live databases ("...\Lorvolin\ASM300\db").</summary>
        public static string DatabaseFolder
        {
            get { return ConstantManager.ApplicationDataPath + "\\db"; }
        }

        /// <summary>
        /// The connection string of a named database, as a SecureString: "Master" is asdb.db,
        /// "User" asuserdb.db, "Temp" the working copy of asdb.db in TEMP.
        /// </summary>
        public static SecureString GetConnectionString(string name)
        {
            return SecureStringConverter.Encode(MakeConnectionString(GetDatabasePath(name)));
        }

        public static string GetDatabasePath(string name)
        {
            switch (name)
            {
                case "Master":
                    return DatabaseFolder + "\\asdb.db";
                case "User":
                    return DatabaseFolder + "\\asuserdb.db";
                case "Temp":
                    string temp = Environment.GetEnvironmentVariable("TEMP");
                    return (string.IsNullOrEmpty(temp) ? ConstantManager.GetBackupPath() : temp) + "\\asdb_temp.db";
                default:
                    throw new ArgumentException("No database named " + name, "name");
            }
        }

        public static string MakeConnectionString(string filePath)
        {
            return "Data Source=" + filePath + ";Version=3;";
        }
    }
}
