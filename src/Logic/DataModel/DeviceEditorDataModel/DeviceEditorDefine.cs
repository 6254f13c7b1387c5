using System;

namespace Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel
{
    /// <summary>Definitions of the device editor.</summary>
    public static class DeviceEditorDefine
    {
        /// <summary>Recorder firmware versions that features start from.</summary>
        public enum RecVersion
        {
            Ver1_0_0,
            Ver2_0_0,
            Ver2_1_0,
        }

        /// <summary>
        /// The version as the number a recorder's version text reads as ("2.10" is 2.1):
        /// major + minor / 10 + revision / 100.
        /// </summary>
        public static double RecVersionToDouble(RecVersion version)
        {
            string[] parts = version.ToString().Substring(3).Split('_');
            return int.Parse(parts[0]) + int.Parse(parts[1]) / 10.0 + int.Parse(parts[2]) / 100.0;
        }
    }
}
