using System.ComponentModel;
using System.Data;
using System.Data.SQLite;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    /// <summary>
    /// The map commands of asdb.db. A command runs on the connection that SQLiteDBConnection
    /// binds to it.
    /// </summary>
    public class SqlMapSetting : Component
    {
        /// <summary>Writes the icon image (@cameraIconImage) of one camera on a map (@cameraArrangeSeq).</summary>
        internal readonly SQLiteCommand mapCameraIconImageUpdateSql = new SQLiteCommand(
            "UPDATE T_MCAMERA_ARRANGE SET CAMERA_ICON_IMAGE = @cameraIconImage WHERE (CAMERA_ARRANGE_SEQ = @cameraArrangeSeq)");

        public SqlMapSetting()
        {
            mapCameraIconImageUpdateSql.Parameters.Add("@cameraIconImage", DbType.Binary);
            mapCameraIconImageUpdateSql.Parameters.Add("@cameraArrangeSeq", DbType.Int32);
        }
    }
}
