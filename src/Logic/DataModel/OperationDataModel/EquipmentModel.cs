/*
 * Holds one registered device's settings and its cameras as plain properties, with no logic beyond
 * defaults. The device editor's converter fills it from the editor's list and from what was read
 * from the device. It sets the numbered summer-time and terminal properties by building their
 * names at run time, so those names are part of its contract. Cameras live in CameraList keyed by
 * channel, and the converter rebuilds that list from the device's channels, reusing any camera
 * already present for the same channel.
 */
using System;
using System.Collections.Generic;
using Lorvolin.Bus.Asx.FW.CgiLib;

namespace Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel
{
    /// <summary>One registered device (a row of T_MEQUIPMENT) with its cameras.</summary>
    public class EquipmentModel
    {
        /// <summary>What a camera's images are taken from (T_MCAMERA.GET_TARGET).</summary>
        public enum Target
        {
            /// <summary>
            /// The default of an int CameraModel.GetTarget that was never set; the converter gives
            /// new cameras the caller's getTarget, 1 or 2.
            /// </summary>
            None = 0,
            Recorder = 1,
            Camera = 2,
        }

        /// <summary>
        /// Starts with an empty camera list, so a new model used for an add can be looked up by
        /// channel without a null check; the three catalog texts start empty while other strings
        /// such as EquipmentName and IPAddress stay null.
        /// </summary>
        public EquipmentModel()
        {
            // The converter replaces this list with a new one holding only the device's current
            // channels; a channel that appears twice among them makes SortedList.Add throw.
            CameraList = new SortedList<int, CameraModel>();
            CatalogName = string.Empty;
            DispCatalogName = string.Empty;
            VersionNo = string.Empty;
        }

        /// <summary>
        /// The converter copies this into each camera's EquipmentId when it rebuilds CameraList, so
        /// a new model's cameras get 0 unless an ID is set first.
        /// </summary>
        public int EquipmentId { get; set; }
        public string CatalogName { get; set; }
        public string DispCatalogName { get; set; }
        public string VersionNo { get; set; }
        public string EquipmentName { get; set; }
        /// <summary>0 recorder, 1 camera, 2 encoder, 5 network microphone.</summary>
        public int EquipmentType { get; set; }
        public string IPAddress { get; set; }
        public string MacAddress { get; set; }
        public int HttpPortNo { get; set; }
        public int FtpPortNo { get; set; }
        /// <summary>
        /// Set from the editor's ProxyFlag, not from a field of the same name.
        /// </summary>
        public bool UseHttpFlag { get; set; }
        public bool UseFtpFlag { get; set; }
        public bool SslFlag { get; set; }
        public int TimeZone { get; set; }
        public int TimeZoneType { get; set; }
        public int TimeZoneArea { get; set; }
        public int TimeSync { get; set; }
        public int LiveResolutionScreen1 { get; set; }
        public int LiveResolutionScreen4 { get; set; }
        public string EquipmentLoginId { get; set; }
        /// <summary>The plain password; the database keeps it encrypted.</summary>
        public string EquipmentLoginPass { get; set; }
        public int AutoTracking { get; set; }
        public int FourStreamMode { get; set; }
        /// <summary>
        /// Left as it was when the device reports no failover information.
        /// </summary>
        public int FailoverMode { get; set; }
        public HttpConnection.AuthenticationType Authentication { get; set; }
        /// <summary>
        /// Pair n is filled from index n - 1 of the device's summer-time arrays, looked up as
        /// SummerOnDateTime{n} and SummerOffDateTime{n}: index 0 goes to SummerOnDateTime1. A
        /// renamed or missing pair leaves GetProperty with no property to set.
        /// </summary>
        public DateTime? SummerOnDateTime1 { get; set; }
        public DateTime? SummerOffDateTime1 { get; set; }
        public DateTime? SummerOnDateTime2 { get; set; }
        public DateTime? SummerOffDateTime2 { get; set; }
        public DateTime? SummerOnDateTime3 { get; set; }
        public DateTime? SummerOffDateTime3 { get; set; }
        public DateTime? SummerOnDateTime4 { get; set; }
        public DateTime? SummerOffDateTime4 { get; set; }
        public DateTime? SummerOnDateTime5 { get; set; }
        public DateTime? SummerOffDateTime5 { get; set; }
        public DateTime? SummerOnDateTime6 { get; set; }
        public DateTime? SummerOffDateTime6 { get; set; }
        public DateTime? SummerOnDateTime7 { get; set; }
        public DateTime? SummerOffDateTime7 { get; set; }
        public DateTime? SummerOnDateTime8 { get; set; }
        public DateTime? SummerOffDateTime8 { get; set; }
        public DateTime? SummerOnDateTime9 { get; set; }
        public DateTime? SummerOffDateTime9 { get; set; }
        public DateTime? SummerOnDateTime10 { get; set; }
        public DateTime? SummerOffDateTime10 { get; set; }
        /// <summary>
        /// Terminal n takes index n - 1 of TerminalItems into Terminal{n}Camera164 and of
        /// TerminalItemsOver64 into Terminal{n}Camera65_128; the third entry of the second array
        /// lands in Terminal3Camera65_128. With 32 terminals, each array passed there can hold at
        /// most 32 entries.
        /// </summary>
        public long? Terminal1Camera164 { get; set; }
        public long? Terminal1Camera65_128 { get; set; }
        public long? Terminal2Camera164 { get; set; }
        public long? Terminal2Camera65_128 { get; set; }
        public long? Terminal3Camera164 { get; set; }
        public long? Terminal3Camera65_128 { get; set; }
        public long? Terminal4Camera164 { get; set; }
        public long? Terminal4Camera65_128 { get; set; }
        public long? Terminal5Camera164 { get; set; }
        public long? Terminal5Camera65_128 { get; set; }
        public long? Terminal6Camera164 { get; set; }
        public long? Terminal6Camera65_128 { get; set; }
        public long? Terminal7Camera164 { get; set; }
        public long? Terminal7Camera65_128 { get; set; }
        public long? Terminal8Camera164 { get; set; }
        public long? Terminal8Camera65_128 { get; set; }
        public long? Terminal9Camera164 { get; set; }
        public long? Terminal9Camera65_128 { get; set; }
        public long? Terminal10Camera164 { get; set; }
        public long? Terminal10Camera65_128 { get; set; }
        public long? Terminal11Camera164 { get; set; }
        public long? Terminal11Camera65_128 { get; set; }
        public long? Terminal12Camera164 { get; set; }
        public long? Terminal12Camera65_128 { get; set; }
        public long? Terminal13Camera164 { get; set; }
        public long? Terminal13Camera65_128 { get; set; }
        public long? Terminal14Camera164 { get; set; }
        public long? Terminal14Camera65_128 { get; set; }
        public long? Terminal15Camera164 { get; set; }
        public long? Terminal15Camera65_128 { get; set; }
        public long? Terminal16Camera164 { get; set; }
        public long? Terminal16Camera65_128 { get; set; }
        public long? Terminal17Camera164 { get; set; }
        public long? Terminal17Camera65_128 { get; set; }
        public long? Terminal18Camera164 { get; set; }
        public long? Terminal18Camera65_128 { get; set; }
        public long? Terminal19Camera164 { get; set; }
        public long? Terminal19Camera65_128 { get; set; }
        public long? Terminal20Camera164 { get; set; }
        public long? Terminal20Camera65_128 { get; set; }
        public long? Terminal21Camera164 { get; set; }
        public long? Terminal21Camera65_128 { get; set; }
        public long? Terminal22Camera164 { get; set; }
        public long? Terminal22Camera65_128 { get; set; }
        public long? Terminal23Camera164 { get; set; }
        public long? Terminal23Camera65_128 { get; set; }
        public long? Terminal24Camera164 { get; set; }
        public long? Terminal24Camera65_128 { get; set; }
        public long? Terminal25Camera164 { get; set; }
        public long? Terminal25Camera65_128 { get; set; }
        public long? Terminal26Camera164 { get; set; }
        public long? Terminal26Camera65_128 { get; set; }
        public long? Terminal27Camera164 { get; set; }
        public long? Terminal27Camera65_128 { get; set; }
        public long? Terminal28Camera164 { get; set; }
        public long? Terminal28Camera65_128 { get; set; }
        public long? Terminal29Camera164 { get; set; }
        public long? Terminal29Camera65_128 { get; set; }
        public long? Terminal30Camera164 { get; set; }
        public long? Terminal30Camera65_128 { get; set; }
        public long? Terminal31Camera164 { get; set; }
        public long? Terminal31Camera65_128 { get; set; }
        public long? Terminal32Camera164 { get; set; }
        public long? Terminal32Camera65_128 { get; set; }
        /// <summary>The cameras by channel number, in ascending order.</summary>
        public SortedList<int, CameraModel> CameraList { get; set; }
    }
}
