using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Devices;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The device stand-ins on pty pairs whose driver sides are linked as /dev/ttyUSB90 to 94, so
    /// that the setup window lists them; the web service is started by the tests that need it.
    /// </summary>
    public sealed class Rig : IDisposable
    {
        public const string GiottoPort = "/dev/ttyUSB90", AltoPort = "/dev/ttyUSB91", Giotto2Port = "/dev/ttyUSB92", Alto2Port = "/dev/ttyUSB93", EccoPort = "/dev/ttyUSB94";
        public const int WebPort = 13880;

        public readonly GiottoAlto Giotto, Alto, Giotto2, Alto2;
        public readonly Ecco Ecco;
        private readonly List<IDisposable> parts = new List<IDisposable>();
        private readonly string folder = Path.Combine(Path.GetTempPath(), "rig-" + Process.GetCurrentProcess().Id);

        public Rig()
        {
            Directory.CreateDirectory(folder);
            Giotto = Start(GiottoPort, p => new GiottoAlto(p, "GIOTTO"));
            Alto = Start(AltoPort, p => new GiottoAlto(p, "ALTO"));
            Giotto2 = Start(Giotto2Port, p => new GiottoAlto(p, "GIOTTO"));
            Alto2 = Start(Alto2Port, p => new GiottoAlto(p, "ALTO"));
            Ecco = Start(EccoPort, p => new Ecco(p));
        }

        private T Start<T>(string driverPort, Func<string, T> device) where T : IDisposable
        {
            var pair = new PtyPair(driverPort, Path.Combine(folder, Path.GetFileName(driverPort)));
            T started = device(pair.DevicePort);
            // The device is added before its pair, so Dispose closes it while its pty still
            // exists.
            parts.Add(started);
            parts.Add(pair);
            return started;
        }

        /// <summary>Polls until the condition holds, for 8 s at most.</summary>
        public static bool WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            // Checks every 100 ms, so a result can come up to about 100 ms after the condition
            // becomes true.
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > 8000)
                    return false;
                Thread.Sleep(100);
            }
            return true;
        }

        public void Dispose()
        {
            parts.ForEach(p => p.Dispose());
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// Binds Rig to the "devices" collection: xUnit creates it once, passes it to the constructors
    /// that ask for it, and disposes it after the last test.
    /// </summary>
    [CollectionDefinition("devices")]
    public class DevicesCollection : ICollectionFixture<Rig> { }
}
