using DeviceStandIn;
using Lorvolin.Bus.Asx.FW.CgiLib;
using Lorvolin.Bus.Asx.FW.Common;
using Lorvolin.Bus.Asx.Logic.Equipments.Common;
using Xunit;

namespace Lorvolin.Bus.Asx.Logic.Setting.Tests
{
    public class CgiSenderTests
    {
        [Fact]
        public void CallCgi_runs_the_authorization_check_of_a_camera()
        {
            using (DeviceServer camera = EquipmentCatalogSettingTests.Serve("camera.xml"))
            {
                Assert.Equal(LogOnResult.Authorization, Check(camera.Port, "camera-pass"));
                Assert.Equal(LogOnResult.AuthenticationError, Check(camera.Port, "wrong"));
            }
        }

        private static LogOnResult Check(int port, string password)
        {
            HttpConnection connection = new HttpConnection("127.0.0.1", port, null, 0, false, "admin",
                SecureStringConverter.Encode(password), false, HttpConnection.AuthenticationType.BASIC);
            return (LogOnResult)CgiSender.Instance.CallCgi(connection, "Camera_Check_Authorization_Cgi", CgiSender.GetRandomValue);
        }
    }
}
