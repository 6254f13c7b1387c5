/*
 * Merges the cameras held on an EquipmentModel into typed DataTable rows, once for the online
 * camera table and once for the offline one. SyncMCamera and SyncOffLineCamera walk the table rows
 * sorted by channel alongside the model's camera list, pairing them by channel number. A matched
 * channel updates its row, or replaces it when the display catalog name differs; a list-only
 * channel becomes a new row; a table-only channel is deleted. Row values come from
 * SetMCameraRowValues or SetOffLineCameraRowValues, which also write CameraId and EquipmentId back
 * onto the models, and new cameras get negative temporary IDs counting down within each call.
 */
namespace Lorvolin.Bus.Asx.Logic.Setting
{
    using System;
    using System.Data;
    using System.Text.RegularExpressions;
    using Lorvolin.Bus.Asx.Logic.AsDB;
    using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;

    /// <summary>
    /// Class name  :EquipmentSetting<br></br>
    /// Class Overview :Class of DAC equipment manage<br></br>
    /// </summary>
    public partial class EquipmentSetting
    {

        #region カメラ更新用
        /// <summary>カメラ管理テーブル用のデータセットを更新します。</summary>
        /// <param name="cmRow">カメラ管理テーブル用データセット</param>
        /// <param name="camera">更新元パッケージ</param>
        private void SetMCameraRowValues(EquipmentSettingDataSet.T_MCAMERARow cmRow, CameraModel camera)
        {
            // A non-empty password is passed through DBCommon.StringToTDes and the column receives
            // that output; a null or empty password skips the conversion and is assigned
            // unchanged.
            string CameraLogPass = null;
            if (!string.IsNullOrEmpty(camera.CameraLogPass))
            {
                DBCommon.StringToTDes(camera.CameraLogPass, out CameraLogPass);
            }
            else
            {
                CameraLogPass = camera.CameraLogPass;
            }

            string CipherKey = null;
            // The cipher key follows the same rule as the password: only a non-empty key is
            // converted.
            if (!string.IsNullOrEmpty(camera.CipherKey))
            {
                DBCommon.StringToTDes(camera.CipherKey, out CipherKey);
            }
            else
            {
                CipherKey = camera.CipherKey;
            }

            // Every column is copied from the model, including CAMERA_ID and EQUIPMENT_ID, so
            // those must already be set on the model; the sync methods set them just before each
            // call. INS_DATETIME and UPD_DATETIME are not touched here.
            cmRow.CAMERA_ID = camera.CameraId;
            cmRow.CAMERA_NAME = camera.CameraName;
            // Model values are narrowed with explicit casts to the column types (Int16 here, Byte
            // further down), so they must fit those ranges to be stored as given.
            cmRow.CHANNEL_ID = (Int16)camera.ChannelId;
            cmRow.EQUIPMENT_ID = camera.EquipmentId;
            cmRow.CATALOG_NAME = camera.CatalogName;
            cmRow.DISP_CATALOG_NAME = camera.DispCatalogName;
            cmRow.ENC_CHANNEL_ID = (Int16)camera.EncChannelId;
            cmRow.VERSION_NO = camera.VersionNo;
            cmRow.CAMERA_LOG_ID = camera.CameraLogId;
            cmRow.CAMERA_LOG_PASS = CameraLogPass;
            cmRow.IP_ADDRESS = camera.IPAddress;
            cmRow.HTTP_PORT_NO = camera.HttpPortNo;
            cmRow.FTP_PORT_NO = camera.FtpPortNo;
            cmRow.GET_TARGET = (Byte)camera.GetTarget;
            cmRow.PAN_TILT_TYPE = (Byte)camera.PanTiltType;
            cmRow.TIME_ZONE = camera.TimeZone;
            cmRow.RESOLUTION_TYPE = (Byte)camera.ResolutionType;
            cmRow.FRAME_RATE = camera.FrameRate;
            cmRow.COMPRESS_TYPE = (Byte)camera.CompressType;
            cmRow.AUDIO_BIT_RATE = camera.AudioBitrate;
            cmRow.AUDIO_INTERVAL = camera.AudionInterval;
            cmRow.STREAM_TYPE = (Byte)camera.StreamType;
            cmRow.INTERNET_MODE_TYPE = (Byte)camera.InternetModeType;
            cmRow.SSL = (Byte)camera.Ssl; //SSL対応 2012/09/19
            cmRow.CIPHER = (Byte)camera.Cipher; //SSL対応 2012/09/19
            cmRow.CIPHER_KEY = CipherKey; //SSL対応 2012/09/19
            cmRow.AUTO_TRACKING = (Byte)camera.AutoTracking;
            cmRow.FOUR_STREAM_MODE = camera.FourStreamMode;
            cmRow.FOUR_STREAM_CHANNEL_NAME = camera.FourStreamChName;

            cmRow.MIKAMI = (Byte)camera.Mikami;

            cmRow.PCMOR_ENABLE_FLG = camera.PCMOREnableFlag;
            cmRow.PCMOR_INITIAL_LEARN = camera.PCMORInitialLearn;
            cmRow.PCMOR_NORMAL_LEARN = camera.PCMORNormalLearn;

            cmRow.ALLOC_ID = camera.AllocID;

            cmRow.AUTHENTICATION = (Byte)camera.Authentication;
        }

        /// <summary>ｵﾌﾗｲﾝ時のカメラ管理テーブル用のデータセットを更新します。</summary>
        /// <param name="cmRow">ｵﾌﾗｲﾝ時のカメラ管理テーブル用データセット</param>
        /// <param name="camera">更新元パッケージ</param>
        private void SetOffLineCameraRowValues(OffLineEquipmentSettingDataSet.T_MOFFLINE_CAMERARow cmRow, CameraModel camera)
        {
            // Same password and cipher-key handling as SetMCameraRowValues; the two setters assign
            // the same columns in the same order and differ only in the row type they fill.
            string CameraLogPass = null;
            if (!string.IsNullOrEmpty(camera.CameraLogPass))
            {
                DBCommon.StringToTDes(camera.CameraLogPass, out CameraLogPass);
            }
            else
            {
                CameraLogPass = camera.CameraLogPass;
            }

            string CipherKey = null;
            if (!string.IsNullOrEmpty(camera.CipherKey))
            {
                DBCommon.StringToTDes(camera.CipherKey, out CipherKey);
            }
            else
            {
                CipherKey = camera.CipherKey;
            }

            // The column list matches SetMCameraRowValues one for one, so a column added to one
            // table needs the matching assignment here to keep online and offline rows alike.
            cmRow.CAMERA_ID = camera.CameraId;
            cmRow.CAMERA_NAME = camera.CameraName;
            cmRow.CHANNEL_ID = (Int16)camera.ChannelId;
            cmRow.EQUIPMENT_ID = camera.EquipmentId;
            cmRow.CATALOG_NAME = camera.CatalogName;
            cmRow.DISP_CATALOG_NAME = camera.DispCatalogName;
            cmRow.ENC_CHANNEL_ID = (Int16)camera.EncChannelId;
            cmRow.VERSION_NO = camera.VersionNo;
            cmRow.CAMERA_LOG_ID = camera.CameraLogId;
            cmRow.CAMERA_LOG_PASS = CameraLogPass;
            cmRow.IP_ADDRESS = camera.IPAddress;
            cmRow.HTTP_PORT_NO = camera.HttpPortNo;
            cmRow.FTP_PORT_NO = camera.FtpPortNo;
            cmRow.GET_TARGET = (Byte)camera.GetTarget;
            cmRow.PAN_TILT_TYPE = (Byte)camera.PanTiltType;
            cmRow.TIME_ZONE = camera.TimeZone;
            cmRow.RESOLUTION_TYPE = (Byte)camera.ResolutionType;
            cmRow.FRAME_RATE = camera.FrameRate;
            cmRow.COMPRESS_TYPE = (Byte)camera.CompressType;
            cmRow.AUDIO_BIT_RATE = camera.AudioBitrate;
            cmRow.AUDIO_INTERVAL = camera.AudionInterval;
            cmRow.STREAM_TYPE = (Byte)camera.StreamType;
            cmRow.INTERNET_MODE_TYPE = (Byte)camera.InternetModeType;
            cmRow.SSL = (Byte)camera.Ssl; //SSL対応 2012/09/19
            cmRow.CIPHER = (Byte)camera.Cipher; //SSL対応 2012/09/19
            cmRow.CIPHER_KEY = CipherKey; //SSL対応 2012/09/19
            cmRow.AUTO_TRACKING = (Byte)camera.AutoTracking;
            cmRow.FOUR_STREAM_MODE = camera.FourStreamMode;
            cmRow.FOUR_STREAM_CHANNEL_NAME = camera.FourStreamChName;

            cmRow.MIKAMI = (Byte)camera.Mikami;

            cmRow.PCMOR_ENABLE_FLG = camera.PCMOREnableFlag;
            cmRow.PCMOR_INITIAL_LEARN = camera.PCMORInitialLearn;
            cmRow.PCMOR_NORMAL_LEARN = camera.PCMORNormalLearn;

            //IPV6対応 2012/09/19
            cmRow.ALLOC_ID = camera.AllocID;

            //オンビジョン対応 2013/04/12
            cmRow.AUTHENTICATION = (Byte)camera.Authentication;
        }

        /// <summary>
        /// カメラ管理テーブルの情報をCameraList側に反映します
        /// </summary>
        /// <param name="tmCamera">情報の元となるカメラテーブル</param>
        /// <param name="equipment">同期を行う機器の情報</param>
        private void SyncMCamera(EquipmentSettingDataSet.T_MCAMERADataTable tmCamera, EquipmentModel equipment)
        {
            // Select with an empty filter returns the current rows sorted ascending by CHANNEL_ID
            // as a fixed array, so rows added or deleted inside the loop do not shift these
            // indices or get visited. The merge also relies on CameraList.Values being in
            // ascending ChannelId order; otherwise channels would be mispaired, deleted and
            // re-added.
            DataRow[] dr = tmCamera.Select("", tmCamera.CHANNEL_IDColumn.ColumnName);

            int cameralistIndex = 0;    //カメラリストのﾜｰｷﾝｸﾞｲﾝﾃﾞｯｸｽ
            int tableIndex = 0;         //カメラテーブルのﾜｰｷﾝｸﾞｲﾝﾃﾞｯｸｽ
            // Decremented before each use, so the first new camera in a call gets -1, the next -2,
            // and so on, whether it comes from an insert or a replacement.
            int tempCameraId = 0;       //新規カメラにつける仮の番号(負の値)

            //カメラリスト、カメラテーブルのどちらも最後に達するまで繰り返す
            while (tableIndex < dr.Length || cameralistIndex < equipment.CameraList.Count)
            {
                //カメラテーブルのｶﾚﾝﾄｲﾝﾃﾞｯｸｽの値を取得。最後に達していたらnullとなる
                EquipmentSettingDataSet.T_MCAMERARow cmRow = null;
                // Once the table side is used up, cmRow stays null and every remaining list camera
                // is handled as new.
                if (tableIndex < dr.Length)
                {
                    cmRow = (EquipmentSettingDataSet.T_MCAMERARow)dr[tableIndex];
                }

                //カメラリストのｶﾚﾝﾄｲﾝﾃﾞｯｸｽの値を取得。最後に達していたらnullとなる
                CameraModel cameraModel = null;
                if (cameralistIndex < equipment.CameraList.Count)
                {
                    cameraModel = equipment.CameraList.Values[cameralistIndex];
                }

                //2つのコレクションから取得したオブジェクトチャンネル番号で判断して処理を分ける。
                int lineType = -1;
                // Worked example: table channels 1,3 against list channels 1,2,4 give type 0 for
                // channel 1 (both advance), type 1 for 2 (added with ID -1), type 2 for 3 (row
                // deleted), then type 1 for 4 with only the list left (added with ID -2).
                if (cmRow != null && cameraModel != null)
                {
                    if (cameraModel.ChannelId == cmRow.CHANNEL_ID)
                    {
                        lineType = 0;
                    }
                    else if (cameraModel.ChannelId < cmRow.CHANNEL_ID)
                    {
                        lineType = 1;
                    }
                    else if (cameraModel.ChannelId > cmRow.CHANNEL_ID)
                    {
                        lineType = 2;
                    }
                }
                else if (cameraModel != null)
                {
                    lineType = 1;
                }
                else if (cmRow != null)
                {
                    lineType = 2;
                }

                //カメラリストとカメラテーブルのチャンネルが一致したとき
                if (lineType == 0)
                {
                    // For EquipmentType 0, a leading two characters followed by a hyphen are
                    // removed from both names before comparing, so "AB-X100" and "CD-X100" count
                    // as the same model; other equipment types compare full names. Singleline lets
                    // the dots match newline characters too.
                    Regex reg = new Regex("^..-", RegexOptions.Singleline);

                    //T_MCAMERAの値(FUJINONの場合は先頭2文字を削除した値をしようする)
                    string dbDispCatalogName = (equipment.EquipmentType == 0) ? reg.Replace(cmRow.DISP_CATALOG_NAME, "") : cmRow.DISP_CATALOG_NAME;
                    //CameraModelの値(FUJINONの場合は先頭2文字を削除した値をしようする)
                    string modelDispCatalogName = (equipment.EquipmentType == 0) ? reg.Replace(cameraModel.DispCatalogName, "") : cameraModel.DispCatalogName;

                    //テーブルのﾃﾞｨｽﾌﾟﾚｲｶﾀﾛｸﾞ名と、カメラリストのﾃﾞｨｽﾌﾟﾚｲｶﾀﾛｸﾞ名を比較し、機種が等しい場合はそのまま処理する。
                    if (dbDispCatalogName == modelDispCatalogName)
                    {

                        // Same model: the camera adopts the row's EquipmentId and CameraId first,
                        // so the setter writes those keys back unchanged and the existing row
                        // keeps its identity.
                        cameraModel.EquipmentId = cmRow.EQUIPMENT_ID;
                        cameraModel.CameraId = cmRow.CAMERA_ID;
                        this.SetMCameraRowValues(cmRow, cameraModel);
                    }
                    //機種が異なる場合はテーブルをいったん削除し、カメラリストの情報で新規レコードとして作りなおす。
                    else
                    {
                        // A different model on the same channel does not overwrite the row; the
                        // old row is deleted and a fresh row is built from the model under the
                        // next temporary ID.
                        cmRow.Delete();

                        tempCameraId--;

                        cameraModel.CameraId = tempCameraId;
                        EquipmentSettingDataSet.T_MCAMERARow newRow = tmCamera.NewT_MCAMERARow();
                        this.SetMCameraRowValues(newRow, cameraModel);
                        // The setter leaves both timestamps alone, so new rows get
                        // DateTime.MinValue here.
                        newRow.INS_DATETIME = DateTime.MinValue;
                        newRow.UPD_DATETIME = DateTime.MinValue;
                        tmCamera.AddT_MCAMERARow(newRow);

                    }

                    // Both sides advance only on a channel match; the other branches each advance
                    // one side, so every pass consumes at least one item and the loop ends.
                    tableIndex++;
                    cameralistIndex++;
                }

                //カメラリストの指定ﾁｬﾝﾈﾙのｶﾒﾗが、カメラテーブルに見つからなかったとき
                //新規カメラとしてテーブルに追加をする。テーブルの移動は行わない。
                else if (lineType == 1)
                {
                    // The list has a camera for a channel lower than the current row's, or the
                    // table is used up, so it is added as a new row.
                    tempCameraId--;

                    cameraModel.CameraId = tempCameraId;

                    //親を通じて機器IDの引き渡しを行う。
                    cameraModel.EquipmentId = equipment.EquipmentId;
                    // Unlike the replacement path, this path also gives the camera the equipment's
                    // own EquipmentId before its row is filled.
                    EquipmentSettingDataSet.T_MCAMERARow newRow = tmCamera.NewT_MCAMERARow();
                    this.SetMCameraRowValues(newRow, cameraModel);
                    newRow.INS_DATETIME = DateTime.MinValue;
                    newRow.UPD_DATETIME = DateTime.MinValue;
                    tmCamera.AddT_MCAMERARow(newRow);

                    cameralistIndex++;
                }

                //カメラテーブルにあって、カメラリストにないチャンネルのものは削除する。
                else if (lineType == 2)
                {
                    // The row's channel is absent from the list, so it is deleted; only the table
                    // index moves, and the same list camera is compared again with the next row.
                    cmRow.Delete();
                    tableIndex++;
                }
            }

            //ﾙｰﾌﾟ処理終了
        }
        #endregion カメラ更新用

        #region オフラインカメラ更新用

        /// <summary>
        /// ｵﾌﾗｲﾝカメラ管理テーブルの情報をCameraList側に反映します
        /// </summary>
        /// <param name="tmCamera">情報の元となるカメラテーブル</param>
        /// <param name="equipment">同期を行う機器の情報</param>
        private void SyncOffLineCamera(OffLineEquipmentSettingDataSet.T_MOFFLINE_CAMERADataTable tmCamera, EquipmentModel equipment)
        {
            // Same merge as SyncMCamera, run against the offline camera table with
            // SetOffLineCameraRowValues; branch rules, temporary ID numbering and timestamp
            // defaults match, so a change to one method belongs in both.
            DataRow[] dr = tmCamera.Select("", tmCamera.CHANNEL_IDColumn.ColumnName);

            int cameralistIndex = 0;    //カメラリストのﾜｰｷﾝｸﾞｲﾝﾃﾞｯｸｽ
            int tableIndex = 0;         //カメラテーブルのﾜｰｷﾝｸﾞｲﾝﾃﾞｯｸｽ
            int tempCameraId = 0;       //新規カメラにつける仮の番号(負の値)

            //カメラリスト、カメラテーブルのどちらも最後に達するまで繰り返す
            while (tableIndex < dr.Length || cameralistIndex < equipment.CameraList.Count)
            {
                //カメラテーブルのｶﾚﾝﾄｲﾝﾃﾞｯｸｽの値を取得。最後に達していたらnullとなる
                OffLineEquipmentSettingDataSet.T_MOFFLINE_CAMERARow cmRow = null;
                if (tableIndex < dr.Length)
                {
                    cmRow = (OffLineEquipmentSettingDataSet.T_MOFFLINE_CAMERARow)dr[tableIndex];
                }
                //カメラリストのｶﾚﾝﾄｲﾝﾃﾞｯｸｽの値を取得。最後に達していたらnullとなる
                CameraModel cameraModel = null;
                if (cameralistIndex < equipment.CameraList.Count)
                {
                    cameraModel = equipment.CameraList.Values[cameralistIndex];
                }

                //2つのコレクションから取得したオブジェクトチャンネル番号で判断して処理を分ける。
                int lineType = -1;
                if (cmRow != null && cameraModel != null)
                {
                    if (cameraModel.ChannelId == cmRow.CHANNEL_ID)
                    {
                        lineType = 0;
                    }
                    else if (cameraModel.ChannelId < cmRow.CHANNEL_ID)
                    {
                        lineType = 1;
                    }
                    else if (cameraModel.ChannelId > cmRow.CHANNEL_ID)
                    {
                        lineType = 2;
                    }
                }
                else if (cameraModel != null)
                {
                    lineType = 1;
                }
                else if (cmRow != null)
                {
                    lineType = 2;
                }

                //カメラリストとカメラテーブルのチャンネルが一致したとき
                if (lineType == 0)
                {
                    // Same prefix rule as the online merge: only EquipmentType 0 strips a leading
                    // two characters and hyphen before comparing.
                    Regex reg = new Regex("^..-", RegexOptions.Singleline);

                    //T_MCAMERAの値(FUJINONの場合は先頭2文字を削除した値をしようする)
                    string dbDispCatalogName = (equipment.EquipmentType == 0) ? reg.Replace(cmRow.DISP_CATALOG_NAME, "") : cmRow.DISP_CATALOG_NAME;
                    //CameraModelの値(FUJINONの場合は先頭2文字を削除した値をしようする)
                    string modelDispCatalogName = (equipment.EquipmentType == 0) ? reg.Replace(cameraModel.DispCatalogName, "") : cameraModel.DispCatalogName;

                    //テーブルのﾃﾞｨｽﾌﾟﾚｲｶﾀﾛｸﾞ名と、カメラリストのﾃﾞｨｽﾌﾟﾚｲｶﾀﾛｸﾞ名を比較し、機種が等しい場合はそのまま処理する。
                    if (dbDispCatalogName == modelDispCatalogName)
                    {

                        // Same model: the row's keys are copied onto the camera so the offline row
                        // is updated in place under its existing CAMERA_ID.
                        cameraModel.EquipmentId = cmRow.EQUIPMENT_ID;
                        cameraModel.CameraId = cmRow.CAMERA_ID;
                        this.SetOffLineCameraRowValues(cmRow, cameraModel);
                    }
                    //機種が異なる場合はテーブルをいったん削除し、カメラリストの情報で新規レコードとして作りなおす。
                    else
                    {
                        // Model change on a matched channel: the offline row is deleted and
                        // re-added from the model with the next negative ID.
                        cmRow.Delete();

                        tempCameraId--;

                        cameraModel.CameraId = tempCameraId;
                        OffLineEquipmentSettingDataSet.T_MOFFLINE_CAMERARow newRow = tmCamera.NewT_MOFFLINE_CAMERARow();
                        this.SetOffLineCameraRowValues(newRow, cameraModel);
                        newRow.INS_DATETIME = DateTime.MinValue;
                        newRow.UPD_DATETIME = DateTime.MinValue;
                        tmCamera.AddT_MOFFLINE_CAMERARow(newRow);
                    }

                    tableIndex++;
                    cameralistIndex++;
                }

                //カメラリストの指定ﾁｬﾝﾈﾙのｶﾒﾗが、カメラテーブルに見つからなかったとき
                //新規カメラとしてテーブルに追加をする。テーブルの移動は行わない。
                else if (lineType == 1)
                {
                    // No offline row exists for this channel; the camera receives the next
                    // negative ID and the equipment's ID, and a new row is added without moving
                    // the table index.
                    tempCameraId--;

                    cameraModel.CameraId = tempCameraId;

                    //親を通じて機器IDの引き渡しを行う。
                    cameraModel.EquipmentId = equipment.EquipmentId;
                    OffLineEquipmentSettingDataSet.T_MOFFLINE_CAMERARow newRow = tmCamera.NewT_MOFFLINE_CAMERARow();
                    this.SetOffLineCameraRowValues(newRow, cameraModel);
                    newRow.INS_DATETIME = DateTime.MinValue;
                    newRow.UPD_DATETIME = DateTime.MinValue;
                    tmCamera.AddT_MOFFLINE_CAMERARow(newRow);

                    cameralistIndex++;
                }

                //カメラテーブルにあって、カメラリストにないチャンネルのものは削除する。
                else if (lineType == 2)
                {
                    // An offline row whose channel is absent from the list is deleted; only the
                    // table index advances.
                    cmRow.Delete();
                    tableIndex++;
                }
            }

            //ﾙｰﾌﾟ処理終了
        }
        #endregion オフラインカメラ更新用
    }
}
