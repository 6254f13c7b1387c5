/*
 * Tests SqlMaintenance's transaction callbacks by running each one through
 * SQLiteDBConnection.ExecTransCommand against SQLite databases. One test writes a temporary backup
 * file, with or without a version table, and checks how its version compares with DBVersion "170".
 * The other test rewrites the registry table and reads the settings back.
 */
using System.Data.SQLite;
using System.IO;
using Lorvolin.Bus.Asx.FW.DBConnectionLib;
using Lorvolin.Bus.Asx.Setup;
using Xunit;

namespace Lorvolin.Bus.Asx.Logic.Setting.Tests
{
    public class SqlMaintenanceTests
    {
        public SqlMaintenanceTests()
        {
            // xUnit creates a new instance for each test, so installation runs before every test
            // method.
            Installer.Install();
        }

        [Theory]
        [InlineData("1.6.0", 0)]
        [InlineData("180", SqlMaintenance.VersionNewer)]
        [InlineData(null, SqlMaintenance.VersionUnreadable)]
        public void CheckVersionAgreementExecTrans_takes_backups_up_to_its_own_version(string backupVersion, int expected)
        {
            string backup = Path.GetTempFileName();
            using (SQLiteConnection connection = new SQLiteConnection(DBConnection.MakeConnectionString(backup)))
            {
                connection.Open();
                // With a null version the file gets no T_MVERSION table, so the version cannot be
                // read.
                if (backupVersion != null)
                {
                    new SQLiteCommand("CREATE TABLE T_MVERSION (EXE_DISTINCTION nvarchar(10), DB_VERSION nvarchar(10))", connection).ExecuteNonQuery();
                    SQLiteCommand insert = new SQLiteCommand("INSERT INTO T_MVERSION VALUES ('300', @version)", connection);
                    insert.Parameters.AddWithValue("@version", backupVersion);
                    insert.ExecuteNonQuery();
                }
            }
            SqlMaintenance sql = new SqlMaintenance { FilePath = backup, DBVersion = "170" };

            SQLiteDBConnection.ExecTransCommand(sql.CheckVersionAgreementExecTrans, 0, 1000, false);

            Assert.Equal(expected, sql.Result);
            // BackupDBVersion holds the stored string as it is, and stays null when no table
            // exists.
            Assert.Equal(backupVersion, sql.BackupDBVersion);
        }

        [Fact]
        public void Registry_table_carries_the_settings_and_a_missing_one_is_an_error()
        {
            SqlMaintenance read = new SqlMaintenance();
            // The first read is expected to throw an SQLiteException and to leave Result at 1.
            Assert.ThrowsAny<SQLiteException>(() => SQLiteDBConnection.ExecTransCommand(read.GetRegistrySettingExecTrans, 0, 1000, false));
            Assert.Equal(1, read.Result);

            SqlMaintenance written = new SqlMaintenance { LanguageValue = "ja", HourFormatValue = 1, PlayStream = 2, TabFixedSetting = 3 };
            // The table is dropped before the insert, so the read that follows sees only these
            // four values.
            SQLiteDBConnection.ExecTransCommand(written.DropRegistryTableExecTrans, 0, 1000, false);
            SQLiteDBConnection.ExecTransCommand(written.InsertRegistryTableExecTrans, 0, 1000, false);
            SQLiteDBConnection.ExecTransCommand(read.GetRegistrySettingExecTrans, 0, 1000, false);

            Assert.Equal(0, read.Result);
            // Both arrays hold boxed values, so each setting must match in type as well as in
            // value.
            Assert.Equal(new object[] { "ja", 1, 2, 3 }, new object[] { read.LanguageValue, read.HourFormatValue, read.PlayStream, read.TabFixedSetting });
        }
    }
}
