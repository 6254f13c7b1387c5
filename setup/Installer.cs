using System;
using System.Data.SQLite;
using System.IO;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.FW.DBConnectionLib;
using Lorvolin.Bus.Asx.FW.RegistryLib;

namespace Lorvolin.Bus.Asx.Setup
{
    /// <summary>
    /// The part an installer plays: makes the default databases from the SQL texts in the Data
    /// folder, puts them into the live folder and the backup folder, and installs the default
    /// settings store with its install language. Run: mono AsxSetup.exe (it replaces what is there).
    /// </summary>
    public static class Installer
    {
        public static readonly string[] DatabaseNames = { "asdb", "asuserdb", "astldb" };

        public static int Main(string[] args)
        {
            Install();
            Console.WriteLine("Installed the databases in " + DBConnection.DatabaseFolder + " and " + ConstantManager.GetBackupPath());
            return 0;
        }

        /// <summary>Makes every default file anew.</summary>
        public static void Install()
        {
            string dataPath = ConstantManager.GetApplicationXmlPath();
            Directory.CreateDirectory(DBConnection.DatabaseFolder);
            Directory.CreateDirectory(ConstantManager.GetBackupPath());
            foreach (string name in DatabaseNames)
            {
                string backupFile = ConstantManager.GetBackupPath() + "\\" + name + ".db";
                CreateDatabase(dataPath + "\\" + name + ".sql", backupFile);
                File.Copy(backupFile, DBConnection.DatabaseFolder + "\\" + name + ".db", true);
            }

            File.Copy(dataPath + "\\" + RegistryFolder.FileName, RegistryFolder.FilePath, true);
            RegistryFolder.Instance.Reload();
            RegistryKey sqlServer = RegistryFolder.Instance.GetKey("SQLServer");
            sqlServer.SetStringValue("SQLPath", DBConnection.GetDatabasePath("Master"));
            sqlServer.Save();

            // the language installed, which the library reads as the install language
            using (Microsoft.Win32.RegistryKey install = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Lorvolin\ASM300"))
            {
                install.SetValue("LanguageDefault", RegistryFolder.Instance.GetKey("ASM300_Setting").GetStringValue("LanguageDefault"));
            }
        }

        /// <summary>Makes a database file from a SQL text of one statement a line.</summary>
        public static void CreateDatabase(string sqlFile, string dbFile)
        {
            SQLiteConnection.ClearAllPools();
            if (File.Exists(dbFile))
            {
                File.Delete(dbFile);
            }
            using (SQLiteConnection connection = new SQLiteConnection(DBConnection.MakeConnectionString(dbFile)))
            {
                connection.Open();
                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    foreach (string line in File.ReadAllLines(sqlFile))
                    {
                        if (line.Trim().Length == 0 || line.StartsWith("--"))
                        {
                            continue;
                        }
                        using (SQLiteCommand command = new SQLiteCommand(line, connection, transaction))
                        {
                            command.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
            }
        }
    }
}
