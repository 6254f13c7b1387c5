/*
 * Reads the users in T_MUSER2 from two databases through DBCommon, and writes one user's operation
 * level back. A bool passed to DBCommon picks the database: true for the database read into
 * userDbList, false for the one read into asdbList. GetUserList runs the same query once per flag.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using Lorvolin.Bus.Asx.Logic.AsDB;
using Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>Reads and writes the users, kept in T_MUSER2 of both asuserdb.db and asdb.db.</summary>
    public class UserSetting
    {
        /// <summary>The users of asuserdb.db (userDbList) and of asdb.db (asdbList).</summary>
        public RetValue GetUserList(ref Collection<UserSettingDataModel> userDbList, ref Collection<UserSettingDataModel> asdbList)
        {
            // Both ref arguments are replaced by new collections, so anything the caller passed in
            // is dropped.
            userDbList = ReadUsers(true);
            asdbList = ReadUsers(false);
            return RetValue.NORMAL;
        }

        /// <summary>Writes the user's operation level to asuserdb.db.</summary>
        public RetValue UpdateUserInfo(UserSettingDataModel user)
        {
            // Only OPERATE_LEVEL changes and USER_SEQ picks the row; a UserSeq matching no row
            // updates nothing, yet NORMAL is still returned.
            SQLiteCommand command = new SQLiteCommand("UPDATE T_MUSER2 SET OPERATE_LEVEL = @level WHERE USER_SEQ = @userSeq");
            command.Parameters.AddWithValue("@level", user.OperateLevel);
            command.Parameters.AddWithValue("@userSeq", user.UserSeq);
            // Only the true-flagged database is written, so a list read with false keeps the old
            // level.
            DBCommon.Execute(true, command);
            return RetValue.NORMAL;
        }

        private static Collection<UserSettingDataModel> ReadUsers(bool userDatabase)
        {
            // Rows come in USER_SEQ order. A NULL number becomes 0 and NULL text becomes empty,
            // but a NULL INS_DATETIME makes Convert.ToDateTime throw InvalidCastException.
            return new Collection<UserSettingDataModel>(DBCommon.Query(
                new SQLiteCommand("SELECT USER_SEQ, USER_ID, OPERATE_LEVEL, ADMIN_FLG, INS_DATETIME, PC_INFO FROM T_MUSER2 ORDER BY USER_SEQ"),
                reader => new UserSettingDataModel
                {
                    UserSeq = Convert.ToInt32(reader["USER_SEQ"]),
                    UserId = Convert.ToString(reader["USER_ID"]),
                    OperateLevel = Convert.ToInt32(reader["OPERATE_LEVEL"]),
                    AdminFlag = Convert.ToInt32(reader["ADMIN_FLG"]),
                    InsDateTime = Convert.ToDateTime(reader["INS_DATETIME"]),
                    PcInfo = Convert.ToString(reader["PC_INFO"]),
                }, userDatabase));
        }
    }
}
