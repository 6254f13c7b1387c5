using Lorvolin.Bus.Asx.FW.Common;

namespace Lorvolin.Bus.Asx.Logic.SMRemoteObject
{
    /// <summary>
    /// The values of the concurrent-access licence (CAL) handling. In the product the service
    /// manager shares them; here they run in-process and come from the constants
    /// ("ConcurrentAccessLicense" + name in Constant.xml).
    /// </summary>
    public class ConcurrentAccessLicenseManager
    {
        private static readonly ConcurrentAccessLicenseManager _instance = new ConcurrentAccessLicenseManager();

        private ConcurrentAccessLicenseManager()
        {
        }

        public static ConcurrentAccessLicenseManager Instance
        {
            get { return _instance; }
        }

        /// <summary>The value of that name ("RetryCount": how often a licence check is sent again).</summary>
        public int GetValue(string name)
        {
            return ConstantManager.Instance.GetAsInt("ConcurrentAccessLicense" + name);
        }
    }
}
