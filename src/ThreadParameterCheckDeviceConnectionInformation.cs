/*
 * Packs everything that one device connection check needs into a single object: a shared
 * semaphore, the device editor data model, LAN proxy host and port, HTTP retry count and wait
 * time, and an average percentage. The constructor copies each argument into a public field
 * without validation. The receiving code then reads or changes those fields directly. The
 * semaphore is passed by reference, so any wait or release made through this object acts on the
 * caller's instance.
 */
using System.Threading;
using GuLib = Lorvolin.Bus.Asx.Gui.Lib;
using LgLib = Lorvolin.Bus.Asx.Logic.Lib;
using Lorvolin.Bus.Asx.Data;
using Lorvolin.Bus.Asx.Data.Collections;
using Lorvolin.Bus.Asx.Data.Collections.Generic;
using Lorvolin.Bus.Asx.EquipmentManager;
using Lorvolin.Bus.Asx.Framework;
using Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel;
using Lorvolin.Bus.Asx.Logic.Setting;

namespace Lorvolin.Bus.Asx.Logic.Setting
{
    #region ********************ﾊﾟﾗﾒｰﾀｸﾗｽ(接続状態を確認するスレッドで使用する)・遠隔操作要求で使用する***********************
    /// <summary>
    /// The fields are public and writable, so code holding this object can change any value after
    /// it is built.
    /// </summary>
    internal class ThreadParameterCheckDeviceConnectionInformation
    {
        #region ****************************************** 定数定義 ******************************************
        #endregion

        #region ****************************************** 変数定義 ******************************************

        /// <summary>
        /// セマフォ 
        /// </summary>
        public Semaphore _semaphoreCheckDeviceConnection;

        /// <summary>
        /// 機器詳細編集データモデルクラスのインスタンス
        /// </summary>
        public EquipmentSettingDataModel _dataModel;

        /// <summary>
        /// LAN Proxy ホスト名
        /// </summary>
        public string _httpProxyHostName = string.Empty;

        /// <summary>
        /// LAN Proxy ポート番号を保持する
        /// </summary>
        public int _httpProxyPort;

        /// <summary>
        /// HTTP Retry回数
        /// </summary>
        public int _httpRetryCount;

        /// <summary>
        /// タイムアウト時間（ミリ秒）
        /// </summary>
        public int _httpRetryWaitTime;

        /// <summary>
        /// 平均パーセンテージ
        /// </summary>
        public int _averagePercentage;

        #endregion

        #region ****************************************** プロパティ定義 ******************************************
        #endregion

        #region ****************************************** 関数定義 ******************************************

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="semaphoreCheckDeviceConnection">セマフォ</param>
        /// <param name="dataModel">機器詳細編集データモデル</param>
        /// <param name="httpProxyHostName">LAN Proxy ホスト名</param>
        /// <param name="httpProxyPort">LAN Proxy ポート番号</param>
        /// <param name="httpRetryCount">HTTP Retry回数</param>
        /// <param name="httpRetryWaitTime">タイムアウト時間（ミリ秒）</param>
        /// <param name="averagePercentage">平均パーセンテージ</param>
        public ThreadParameterCheckDeviceConnectionInformation(Semaphore semaphoreCheckDeviceConnection, EquipmentSettingDataModel dataModel
            , string httpProxyHostName, int httpProxyPort, int httpRetryCount, int httpRetryWaitTime, int averagePercentage)
        {
            // The data model is stored as given with no null check, so a null only fails when the
            // receiving code uses it.
            _dataModel = dataModel;

            // Semaphore is a class, so this field and the caller point to the same instance.
            _semaphoreCheckDeviceConnection = semaphoreCheckDeviceConnection;

            // This replaces the string.Empty initializer, so passing null leaves the field null
            // rather than empty.
            _httpProxyHostName = httpProxyHostName;
            // The port is stored without any check against the 0–65535 range.
            _httpProxyPort = httpProxyPort;

            // The retry count and the wait time in milliseconds are copied unchanged, and zero or
            // negative values are kept as is.
            _httpRetryCount = httpRetryCount;
            _httpRetryWaitTime = httpRetryWaitTime;

            // The percentage is not clamped to 0–100.
            _averagePercentage = averagePercentage;
        }

        #endregion
    }
    #endregion
}
