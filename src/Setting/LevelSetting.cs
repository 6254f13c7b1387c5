/*
 * Maps the T_MLEVEL_CATEGORY rows of asdb.db to a dictionary from level number to
 * LevelSettingModel, and writes such a dictionary back. Reading groups the rows, which the query
 * sorts by level and then by category, so each level's CategoryCollection comes out in that order.
 * Writing handles each level key by deleting its rows and then inserting one row per category, so
 * levels absent from the dictionary keep their rows.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using Lorvolin.Bus.Asx.FW.DBConnectionLib;
using Lorvolin.Bus.Asx.Logic.AsDB;
using Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>Reads and writes the permission categories of the operation levels (T_MLEVEL_CATEGORY of asdb.db).</summary>
    public class LevelSetting
    {
        /// <summary>Every level that holds a category, keyed by its level number.</summary>
        public RetValue GetLevelSetting(out Dictionary<int, LevelSettingModel> levels)
        {
            Dictionary<int, LevelSettingModel> read = new Dictionary<int, LevelSettingModel>();
            foreach (KeyValuePair<int, string> row in DBCommon.Query(
                new SQLiteCommand("SELECT OPERATE_LEVEL, CATEGORY FROM T_MLEVEL_CATEGORY ORDER BY OPERATE_LEVEL, CATEGORY"),
                reader => new KeyValuePair<int, string>(Convert.ToInt32(reader["OPERATE_LEVEL"]), Convert.ToString(reader["CATEGORY"])), false))
            {
                // The first row of a level creates its model. Rows (1,"A"), (1,"B"), (2,"A") give
                // {1: [A, B], 2: [A]}, and a level with no rows is not in the result.
                if (!read.ContainsKey(row.Key))
                {
                    read.Add(row.Key, new LevelSettingModel());
                }
                read[row.Key].CategoryCollection.Add(row.Value);
            }
            levels = read;
            return RetValue.NORMAL;
        }

        /// <summary>Replaces the categories of each level in the dictionary with its collection.</summary>
        public RetValue UpdateLevelSetting(Dictionary<int, LevelSettingModel> levels)
        {
            SQLiteDBConnection.ExecTransCommand(connection =>
            {
                foreach (KeyValuePair<int, LevelSettingModel> level in levels)
                {
                    // Deleting first makes the collection replace the level's rows instead of
                    // adding to them. An empty collection leaves the level with no rows, so
                    // GetLevelSetting then omits it.
                    SQLiteCommand delete = new SQLiteCommand("DELETE FROM T_MLEVEL_CATEGORY WHERE OPERATE_LEVEL = @level");
                    delete.Parameters.AddWithValue("@level", level.Key);
                    connection.ExecCommand(delete, 0, 1000);
                    foreach (string category in level.Value.CategoryCollection)
                    {
                        SQLiteCommand insert = new SQLiteCommand("INSERT INTO T_MLEVEL_CATEGORY (OPERATE_LEVEL, CATEGORY) VALUES (@level, @category)");
                        insert.Parameters.AddWithValue("@level", level.Key);
                        insert.Parameters.AddWithValue("@category", category);
                        connection.ExecCommand(insert, 0, 1000);
                    }
                }
            }, 0, 1000, false);
            return RetValue.NORMAL;
        }
    }
}
