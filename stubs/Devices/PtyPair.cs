// Stand-in plumbing, not a device: a pair of linked pseudo-terminals made by socat. The driver
// opens DriverPort, the device stand-in opens DevicePort.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Devices
{
    public sealed class PtyPair : IDisposable
    {
        private readonly Process socat;

        public string DriverPort { get; }
        public string DevicePort { get; }

        public PtyPair(string driverPort, string devicePort)
        {
            DriverPort = driverPort;
            DevicePort = devicePort;
            RemoveLinks();
            socat = Process.Start(new ProcessStartInfo("socat",
                $"pty,raw,echo=0,link={driverPort} pty,raw,echo=0,link={devicePort}") { UseShellExecute = false });
            for (int i = 0; i < 100 && !(File.Exists(driverPort) && File.Exists(devicePort)); i++)
                Thread.Sleep(50);
            if (!File.Exists(driverPort) || !File.Exists(devicePort))
                throw new IOException("socat made no pty pair at " + driverPort);
        }

        public void Dispose()
        {
            if (!socat.HasExited)
                socat.Kill();
            socat.WaitForExit();
            socat.Dispose();
            RemoveLinks();
        }

        /// <summary>Removes the links at both paths, such as an earlier run's; anything else there stays.</summary>
        private void RemoveLinks()
        {
            foreach (string link in new[] { DriverPort, DevicePort })
                if (File.Exists(link) && File.GetAttributes(link).HasFlag(FileAttributes.ReparsePoint))
                    File.Delete(link);
        }
    }
}
