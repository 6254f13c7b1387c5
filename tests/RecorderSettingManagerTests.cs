/*
 * Checks RecorderSettingManager.IsSupportModel for a recorder model, its firmware and a camera
 * model split by DeviceSettingCommon. Initialize runs before Instance is used.
 */
using Lorvolin.Bus.Asx.FW.Equipments;
using Xunit;

namespace Lorvolin.Bus.Asx.Logic.Setting.Tests
{
    public class RecorderSettingManagerTests
    {
        // the firmware version rule runs in DatabaseMaintenanceTests (LoadDBDataForUpdate)
        [Theory]
        [InlineData("AB-NX100", "9.00", "CD-S1536", false)]
        [InlineData("AB-RX700", "1.00", "CD-S1536", true)]
        public void IsSupportModel_follows_the_support_table(string recorder, string version, string camera, bool expected)
        {
            RecorderSettingManager.Initialize();

            Assert.Equal(expected, RecorderSettingManager.Instance.IsSupportModel(recorder, version, DeviceSettingCommon.SplitCameraModelName(camera)));
        }
    }
}
