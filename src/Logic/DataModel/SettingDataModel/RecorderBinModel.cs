using Lorvolin.Bus.AdminConsole.AcDocument;
using Lorvolin.Bus.AdminConsole.AcFileIO;

namespace Lorvolin.Bus.Asx.Logic.DataModel.SettingDataModel
{
    /// <summary>A recorder's settings file that was read: its properties, the reader that saves them, and the file.</summary>
    public class RecorderBinModel
    {
        public RecProperties BinProperties { get; set; }
        public DataFileCtrl BinFileReader { get; set; }
        public string BinFilePath { get; set; }
    }
}
