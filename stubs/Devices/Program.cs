// Starts the device stand-ins named on the command line, until it is stopped:
//   giotto|alto|ecco PORT  a device on a new pty pair whose driver side is linked as PORT
//   web [PORT]             the web service on localhost, port 1380 by default
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Devices
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string folder = Path.Combine(Path.GetTempPath(), "devices-" + System.Diagnostics.Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(folder);
            var running = new List<IDisposable>();
            for (int i = 0; i < args.Length; i++)
            {
                string kind = args[i];
                if (kind == "web")
                {
                    int port = 1380;
                    if (i + 1 < args.Length && int.TryParse(args[i + 1], out int given))
                    {
                        port = given;
                        i++;
                    }
                    running.Add(new WebService(port));
                    Console.WriteLine($"web service on http://localhost:{port}");
                    continue;
                }
                string driverPort = args[++i];
                var pair = new PtyPair(driverPort, Path.Combine(folder, kind + i));
                running.Add(pair);
                running.Add(kind == "ecco" ? new Ecco(pair.DevicePort) : (IDisposable)new GiottoAlto(pair.DevicePort, kind.ToUpperInvariant()));
                Console.WriteLine($"{kind} on {driverPort}");
            }
            Console.WriteLine("devices ready");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
