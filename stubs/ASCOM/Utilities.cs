// Stand-in for the ASCOM Platform's utilities (the Platform is not served here): the trace
// logger writes its lines to a log file while enabled, the profile keeps what it is given in a
// per-user store file, and Util and AstroUtils hold nothing that the drivers call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ASCOM.Utilities
{
    public class TraceLogger : IDisposable
    {
        private readonly string logFileName;
        private readonly string logFileType;
        private StreamWriter writer;

        public TraceLogger(string logFileName, string logFileType)
        {
            this.logFileName = logFileName;
            this.logFileType = logFileType;
        }

        /// <summary>The folder of the log files: ~/ASCOM/Logs yyyy-MM-dd.</summary>
        public static string LogFolder =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ASCOM", "Logs " + DateTime.Now.ToString("yyyy-MM-dd"));

        public bool Enabled { get; set; }


        public void LogMessage(string identifier, string message)
        {
            if (!Enabled)
                return;
            lock (this)
            {
                if (writer == null)
                {
                    Directory.CreateDirectory(LogFolder);
                    string path = logFileName.Length > 0
                        ? logFileName
                        : Path.Combine(LogFolder, $"ASCOM.{logFileType}.{DateTime.Now:HHmm.ssfff}{Guid.NewGuid():N}.txt");
                    writer = new StreamWriter(path, true) { AutoFlush = true };
                }
                writer.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {identifier,-25} {message}");
            }
        }

        public void Dispose()
        {
            writer?.Dispose();
            writer = null;
        }
    }

    public class Util : IDisposable
    {
        public void Dispose() { }
    }

    /// <summary>
    /// Values by device type, driver id and name, kept in ~/.ascom/profile.txt, one
    /// "type\tid\tname\tvalue" a line.
    /// </summary>
    public class Profile : IDisposable
    {
        public static string StoreFile =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ascom", "profile.txt");

        public string DeviceType { get; set; } = "Telescope";

        public void WriteValue(string driverId, string name, string value)
        {
            lock (typeof(Profile))
            {
                string key = string.Join("\t", DeviceType, driverId, name) + "\t";
                List<string> lines = File.Exists(StoreFile) ? File.ReadAllLines(StoreFile).ToList() : new List<string>();
                lines.RemoveAll(l => l.StartsWith(key));
                lines.Add(key + (value ?? "").Replace("\n", " "));
                Directory.CreateDirectory(Path.GetDirectoryName(StoreFile));
                File.WriteAllLines(StoreFile, lines);
            }
        }

        public void Dispose() { }
    }
}

namespace ASCOM.Astrometry.AstroUtils
{
    public class AstroUtils : IDisposable
    {
        public void Dispose() { }
    }
}
