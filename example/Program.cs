using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Xml;
using DeviceStandIn;
using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
using Lorvolin.Bus.Asx.Logic.Equipments;
using Lorvolin.Bus.Asx.Logic.Setting;
using Lorvolin.Bus.Asx.Logic.SMRemoteObject;

namespace Lorvolin.Bus.Asx.Example
{
    /// <summary>
    /// Uses the library as a settings tool would: reads a device's catalog information, then backs up
    /// the databases. Run the setup first.
    /// usage: Example.exe &lt;backup file&gt; &lt;device description file&gt;
    ///        Example.exe &lt;backup file&gt; &lt;host:port&gt; &lt;Recorder|Camera|Encoder&gt; &lt;user&gt; &lt;password&gt;
    /// A description file is served by the device stand-in on a free port of 127.0.0.1.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Any other argument count prints both usage forms and exits with code 2.
            if (args.Length != 2 && args.Length != 5)
            {
                Console.Error.WriteLine("usage: Example.exe <backup file> <device description file>");
                Console.Error.WriteLine("       Example.exe <backup file> <host:port> <Recorder|Camera|Encoder> <user> <password>");
                return 2;
            }

            DeviceServer server = null;
            string host, kind, user, password;
            int port;
            if (args.Length == 2)
            {
                // Port 0 is passed here, and the port actually used is read back from server.Port
                // for the connection.
                server = DeviceServer.Start(args[1], 0);
                XmlDocument description = new XmlDocument();
                description.Load(args[1]);
                XmlElement device = description.DocumentElement;
                host = "127.0.0.1";
                port = server.Port;
                // The kind, user and password come from attributes of the description's root
                // element.
                kind = device.GetAttribute("kind");
                user = device.GetAttribute("user");
                password = device.GetAttribute("password");
                Console.WriteLine("Device stand-in: {0} {1} on {2}:{3}", kind, server.Model, host, port);
            }
            else
            {
                string[] hostPort = args[1].Split(':');
                host = hostPort[0];
                port = int.Parse(hostPort[1]);
                kind = args[2];
                user = args[3];
                password = args[4];
            }

            try
            {
                // The kind text must name an EquipmentHardwareType member. The catalog is read
                // before the backup, so a failure here means no backup is made.
                ReadCatalog((EquipmentHardwareType)Enum.Parse(typeof(EquipmentHardwareType), kind), host, port, user, password);
                // The process exit code is the backup's result.
                return BackUp(args[0]);
            }
            finally
            {
                if (server != null)
                {
                    server.Dispose();
                }
            }
        }

        private static void ReadCatalog(EquipmentHardwareType kind, string host, int port, string user, string password)
        {
            EquipmentCatalogSetting catalogSetting = new EquipmentCatalogSetting();
            using (BackgroundWorker worker = new BackgroundWorker())
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                // The handler is attached before the read starts, so a completion cannot be missed
                // and WaitOne below can return.
                worker.RunWorkerCompleted += (s, e) => done.Set();
                catalogSetting.BeginGetEquipmentCatalogSetting(kind, worker, host, port, false, new EquipmentModel(),
                    EquipmentCatalogSetting.GetTarget.Recorder, EquipmentCatalogSetting.EditType.AddType, user, password);
                done.WaitOne();
            }

            // The result is printed even when no catalog information came back.
            Console.WriteLine("Catalog information: {0}", catalogSetting.Result);
            EquipmentCatalogInfo info = catalogSetting.EquipmentCatalogInfo;
            if (info == null)
            {
                return;
            }
            Console.WriteLine("  model {0} ({1}), version {2}, MAC {3}", info.GetInfoItem.DispCatalogName, info.GetInfoItem.CatalogName, info.Version, info.MacAddress);
            // Camera lines are printed only when the recorder reported a camera list.
            if (info.HdrInfoItems != null)
            {
                foreach (HdrInfoItem camera in info.HdrInfoItems)
                {
                    Console.WriteLine("  camera {0}: {1} ({2}) {3} at {4}:{5}", camera.Channel, camera.DispCatalogName, camera.CatalogName, camera.Version, camera.IPAddress, camera.Port);
                }
            }
        }

        /// <summary>The two stages of a backup as a settings tool runs them without a dialog; progress comes through RemoteStatus.</summary>
        private static int BackUp(string backupFile)
        {
            using (DatabaseMaintenance maintenance = new DatabaseMaintenance())
            {
                maintenance.SaveDBRegistryData(backupFile);
                // The first stage counts as done once RemoteStatus reports at least 50 percent.
                while (RemoteStatus.Instance.Percent < 50)
                {
                    Thread.Sleep(50);
                }
                Console.WriteLine("Settings saved into the database: {0}", RemoteStatus.Instance.Result);

                // The second stage writes the local copy to the same backup file path.
                maintenance.SetSaveFilePath(backupFile);
                maintenance.SaveDBDataLocal();
                while (maintenance.Progress < 100)
                {
                    Thread.Sleep(50);
                }
                // FinishProcess receives the final result before that result is printed and
                // returned.
                maintenance.FinishProcess(maintenance.Result);
                Console.WriteLine("Backup to {0}: result {1}", Path.GetFullPath(backupFile), maintenance.Result);
                return maintenance.Result;
            }
        }
    }
}
