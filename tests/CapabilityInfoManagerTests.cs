using System.IO;
using Lorvolin.Bus.Asx.FW.Equipments;
using Xunit;

namespace Lorvolin.Bus.Asx.Logic.Setting.Tests
{
    public class CapabilityInfoManagerTests
    {
        [Fact]
        public void SplitFile_refuses_a_file_that_JoinFile_did_not_make()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "not a backup file of this product");

            Assert.Throws<InvalidDataException>(() => CapabilityInfoManager.Instance.SplitFile(file, file + "2"));
            Assert.False(File.Exists(file + "2"));
        }
    }
}
