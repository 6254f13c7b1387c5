// Stand-in program for the devices: serves one device description on 127.0.0.1 (see DeviceServer).
using System;
using System.Threading;

namespace DeviceStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: DeviceStandIn.exe <description file> <port>");
                return 2;
            }
            using (DeviceServer server = DeviceServer.Start(args[0], int.Parse(args[1])))
            {
                Console.WriteLine("{0} {1} on http://127.0.0.1:{2}/", server.Kind, server.Model, server.Port);
                foreach (DeviceServer camera in server.Cameras)
                {
                    Console.WriteLine("  camera {0} on http://127.0.0.1:{1}/", camera.Model, camera.Port);
                }
                Console.WriteLine("Ctrl+C stops it.");
                new ManualResetEvent(false).WaitOne();
            }
            return 0;
        }
    }
}
