using System.IO;
using System.Linq;
using System.Text;

namespace Lorvolin.Bus.Asx.FW.Equipments
{
    /// <summary>
    /// The capability file travels inside a backup. A backup file is the asdb.db part, then the
    /// asuserdb.db part, then the capability file, then a trailer: the lengths of the last two
    /// parts (two Int64) and the mark "LVBACKUP".
    /// </summary>
    public partial class CapabilityInfoManager
    {
        private static readonly byte[] BackupMark = Encoding.ASCII.GetBytes("LVBACKUP");
        private const int BackupTrailerLength = 16 + 8;

        /// <summary>Makes path1 a backup file: appends path2, the capability file in use and the trailer.</summary>
        public void JoinFile(string path1, string path2)
        {
            byte[] part2 = File.ReadAllBytes(path2);
            byte[] capability = File.ReadAllBytes(File.Exists(FileName) ? FileName : FileNameBase);
            using (BinaryWriter writer = new BinaryWriter(new FileStream(path1, FileMode.Append, FileAccess.Write)))
            {
                writer.Write(part2);
                writer.Write(capability);
                writer.Write((long)part2.Length);
                writer.Write((long)capability.Length);
                writer.Write(BackupMark);
            }
        }

        /// <summary>
        /// Splits a backup file that JoinFile made: containerPath keeps the asdb.db part, part2Path
        /// gets the asuserdb.db part, and the capability file goes beside containerPath. Returns the
        /// path of that capability file, the memo for ChangeCapabilityFile and DeleteFile.
        /// InvalidDataException for a file that is no backup file.
        /// </summary>
        public string SplitFile(string containerPath, string part2Path)
        {
            string capabilityPath = containerPath + ".cap";
            using (BinaryReader reader = new BinaryReader(new FileStream(containerPath, FileMode.Open, FileAccess.ReadWrite)))
            {
                Stream stream = reader.BaseStream;
                if (stream.Length < BackupTrailerLength)
                {
                    throw new InvalidDataException(containerPath + " is no backup file");
                }
                stream.Seek(-BackupTrailerLength, SeekOrigin.End);
                long part2Length = reader.ReadInt64();
                long capabilityLength = reader.ReadInt64();
                long part2Start = stream.Length - BackupTrailerLength - capabilityLength - part2Length;
                if (!reader.ReadBytes(BackupMark.Length).SequenceEqual(BackupMark) || part2Length < 0 || capabilityLength < 0 || part2Start < 0)
                {
                    throw new InvalidDataException(containerPath + " is no backup file");
                }
                stream.Seek(part2Start, SeekOrigin.Begin);
                File.WriteAllBytes(part2Path, reader.ReadBytes((int)part2Length));
                File.WriteAllBytes(capabilityPath, reader.ReadBytes((int)capabilityLength));
                stream.SetLength(part2Start);
            }
            return capabilityPath;
        }

        /// <summary>Puts the capability file of a backup (SplitFile's memo) in place of the one in use and reads it.</summary>
        public void ChangeCapabilityFile(string memo)
        {
            File.Copy(memo, FileName, true);
            Load();
        }

        /// <summary>Deletes the capability file that SplitFile took out of a backup; nothing when memo is null.</summary>
        public void DeleteFile(string memo)
        {
            if (memo != null)
            {
                File.Delete(memo);
            }
        }
    }
}
