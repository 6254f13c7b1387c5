// Replacement for the settings-file reader and writer of the Lorvolin.Bus.AdminConsole libraries
// (Lorvolin.Bus.AdminConsole.AcFileIO.DataFileCtrl), written from the library's calls; it is not the
// maker's library, and its file format is its own plain text, not a recorder's:
//   [Recorder]                      first line: the file type
//   PropCamType[0]=4551             then one property a line, Kind[slot,...]=value (see RecProperties)
//   PropCamMAC[0]=00-80-45-11-22-33
using System;
using System.IO;
using System.Linq;
using System.Text;
using Lorvolin.Bus.AdminConsole.AcDocument;

namespace Lorvolin.Bus.AdminConsole.AcFileIO
{
    public class DataFileCtrl
    {
        public enum FileType
        {
            Recorder = 0,
        }

        /// <summary>
        /// Reads the file into the properties, which it replaces; false when the file cannot be read,
        /// is not of that type or has a line that is no property.
        /// </summary>
        public bool Load(int fileType, string path, RecProperties properties)
        {
            string[] lines;
            try
            {
                lines = File.ReadAllLines(path, Encoding.UTF8);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
            if (lines.Length == 0 || lines[0] != Header(fileType))
            {
                return false;
            }
            properties.Values.Clear();
            foreach (string line in lines.Skip(1).Where(l => l.Length > 0))
            {
                int equals = line.IndexOf('=');
                if (equals <= 0)
                {
                    return false;
                }
                properties.Values[line.Substring(0, equals)] = line.Substring(equals + 1);
            }
            return true;
        }

        /// <summary>Writes the properties to the file; false when it cannot be written.</summary>
        public bool Save(int fileType, string path, RecProperties properties)
        {
            try
            {
                File.WriteAllLines(path, new[] { Header(fileType) }.Concat(properties.Values.Select(p => p.Key + "=" + p.Value)), new UTF8Encoding(false));
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }

        private static string Header(int fileType)
        {
            return "[" + (FileType)fileType + "]";
        }
    }
}
