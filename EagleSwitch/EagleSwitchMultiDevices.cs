/*
 * Wraps the HTTP interface of the Eagle control service for an eleven-port switch driver, kept as
 * static state shared by every caller. Reads go through GetEagleData, which fetches the /getall
 * JSON, deserializes it into EagleCache and reuses it for up to cacheExpMs; Get_SwitchStatus and
 * Get_SwitchLabel then index its outlet list. Writes build a query string from ChooseSetCmd and
 * ChoosePortIdx and send it through SetEaglecmd as a plain GET. Connections are counted twice
 * under one lock: a shared count gated by PingEagle and a per-device count keyed by id.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using System.IO;
using System.Threading;
using System.Globalization;
using System.Runtime.InteropServices;

namespace ASCOM.EagleSwitch
{
    public static class SharedResources
    {
        /// <summary>
        /// Guards both connection counts and the per-device dictionary; tl, the cache and the HTTP
        /// helpers run outside this lock.
        /// </summary>
        private static readonly object lockObject = new object();
        private static int connectionCount = 0;

        /// <summary>
        /// Writes through this property bypass the lock and the ping done by Connected.
        /// </summary>
        public static int Connections { get => connectionCount; set => connectionCount = value; }

        public static Utilities.TraceLogger tl
        {
            get
            {
                // The logger is created on first use, and Enabled is read from enTrace only at
                // that moment, so later changes to the setting do not reach this logger.
                if (traceLogger == null)
                {
                    traceLogger = new Utilities.TraceLogger("", "JALLETIX_Switch");
                    if (Properties.Settings.Default.enTrace)
                    {
                        traceLogger.Enabled = true;
                    }
                    else
                    {
                        traceLogger.Enabled = false;
                    }

                }
                return traceLogger;
            }
        }
        private static Utilities.TraceLogger traceLogger = null;
        private static bool wsConn = false;
        public static bool Connected
        {
            get
            {
                return wsConn;
            }
            set
            {
                lock (lockObject)
                {
                    if (value == true)
                    {
                        // Only a connect at count zero probes the service; later connects just
                        // raise the count and keep the earlier result, e.g. a failed first ping
                        // leaves wsConn false while the count reaches 1.
                        if (connectionCount == 0)
                        {
                            if (wsConn == true)
                                return;
                            // PingEagle returns false on any failure, so Connected can read false
                            // right after being set to true.
                            wsConn = PingEagle();
                        }
                        connectionCount++;
                    }
                    else
                    {
                        // Each disconnect lowers the shared count, never below zero, so a surplus
                        // disconnect does not stop the next connect from probing; the link is marked
                        // down once the count reaches zero.
                        if (connectionCount > 0)
                            connectionCount--;
                        if (connectionCount <= 0)
                            wsConn = false;
                    }
                }
            }
        }

        // Per-device connection tracking
        private static Dictionary<string, DeviceHardware> connectedDevices = new Dictionary<string, DeviceHardware>();

        public static void Connect(string deviceId)
        {
            lock (lockObject)
            {
                // The first Connect for an id creates its counter at zero before the increment.
                if (!connectedDevices.ContainsKey(deviceId))
                {
                    connectedDevices.Add(deviceId, new DeviceHardware());
                }
                connectedDevices[deviceId].count++;
            }
        }

        public static void Disconnect(string deviceId)
        {
            lock (lockObject)
            {
                // A Disconnect for an id that was never connected does nothing.
                if (connectedDevices.ContainsKey(deviceId))
                {
                    connectedDevices[deviceId].count--;
                    
                    // Removing the entry at zero makes the next Connect start a fresh counter; two
                    // connects need two disconnects, e.g. count 2 → 1 keeps the device, 1 → 0
                    // removes it.
                    if (connectedDevices[deviceId].count <= 0)
                    {
                        connectedDevices.Remove(deviceId);
                    }
                }
            }
        }

        public static bool IsConnected(string deviceId)
        {
            lock (lockObject)
            {
                return connectedDevices.ContainsKey(deviceId) && connectedDevices[deviceId].count > 0;
            }
        }
        /// <summary>
        /// Last deserialized snapshot; the getters overwrite it with GetEagleData's result, so a
        /// failed fetch leaves it null and the next read fetches again instead of serving old data.
        /// </summary>
        public static Eagle EagleCache = new Eagle();
        /// <summary>
        /// When true, GetEagleData fetches on every call.
        /// </summary>
        internal static bool DISABLED_CACHE = false;
        /// <summary>
        /// Cache lifetime in milliseconds, compared against the snapshot's ts stamp.
        /// </summary>
        internal static int cacheExpMs = 200;

        /// <summary>
        /// Base URL of the Eagle control service
        /// </summary>
        private static string EagleUrl = ASCOM.EagleSwitch.Properties.Settings.Default.useCustomWs ? ASCOM.EagleSwitch.Properties.Settings.Default.customEagleUrl : "http://localhost:1380";

        public static double driverVersion = 3;
        /// <summary>
        /// Value CleanData returns for missing or placeholder readings.
        /// </summary>
        public static string NO_VALID_DATA = "--";
        /// <summary>
        /// Set once CleanData has converted a Fahrenheit reading; no code here sets it back to
        /// false.
        /// </summary>
        public static bool isF = false;
        
        /// <summary>
        /// Number of switch ports on EAGLE hardware (0-10 = 11 total ports)
        /// </summary>
        public static short EagleSwitchNumber = 11;

        public static bool PingEagle()
        {
            try
            {
                HttpWebRequest request2 = (HttpWebRequest)WebRequest.Create(EagleUrl);
                request2.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                    request2.Method = "HEAD"; // Optional: set to HEAD if response body is not needed
                    // Only a 200 response counts as reachable; HttpWebRequest throws WebException
                    // for error statuses and for this 800 ms timeout, and both are caught below as
                    // false.
                    request2.Timeout = 800; // Timeout in milliseconds

                    using (HttpWebResponse myResp = (HttpWebResponse)request2.GetResponse())
                    {
                        // The status is read first: a closed response no longer gives it.
                        HttpStatusCode status = myResp.StatusCode;
                        myResp.Close(); // Close the response stream immediately for faster recovery
                        tl.LogMessage("/CheckEagle", string.Format("eagle res: {0}", status));
                        return status == HttpStatusCode.OK;
                    }        
                }
                catch (WebException e)
                {
                    tl.LogMessage("DEBUG/CheckEagle/ERROR", string.Format("ex:{0}", e));
                    return false;
                }
        }

        /// <summary>
        /// Fetches any path under the service URL with the default request timeout rather than the
        /// 800 ms used elsewhere; any exception gives an empty string, which a caller cannot tell
        /// apart from an empty body.
        /// </summary>
        public static string GetEaglePar(string par)
        {
                HttpWebRequest request2;
                try
                {
                    request2 = (HttpWebRequest)WebRequest.Create(EagleUrl + "/" + par);
                    request2.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                    using (HttpWebResponse response2 = (HttpWebResponse)request2.GetResponse())
                    using (Stream stream2 = response2.GetResponseStream())
                    using (StreamReader reader2 = new StreamReader(stream2))
                    {
                        return reader2.ReadToEnd();
                    }
                } catch (Exception) {
                return "";
                
                }

        }
        public static bool SetEaglecmd(string cmd)
        {
            // Sends the command as a GET and closes the response unread; true means only that a
            // success status came back, and Set_SwitchStatus and Set_SwitchLabel ignore the
            // result.
            try
            {
                ((HttpWebResponse)((HttpWebRequest)WebRequest.Create(EagleUrl + "/" + cmd)).GetResponse()).Close();
                return true;
            }    catch(Exception ex2) { 
            tl.LogMessage("DEBUG/GetEagleData/ERROR", string.Format("ex {0}", ex2));
            return false;
            }


        }

        public static string GetAllEagleString()
        {
                HttpWebRequest request2;
                try
                {
                    request2 = (HttpWebRequest)WebRequest.Create(EagleUrl + "/getall");
                    // The short timeout bounds how long a stalled service can hold up each cache
                    // refresh; failures return an empty string, which GetEagleData turns into
                    // null.
                    request2.Timeout = 800; // Timeout in milliseconds
                    request2.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                    using (HttpWebResponse response2 = (HttpWebResponse)request2.GetResponse())
                    using (Stream stream2 = response2.GetResponseStream())
                    using (StreamReader reader2 = new StreamReader(stream2))
                    {
                        return reader2.ReadToEnd();
                    }
                } catch (Exception) {
                return "";
                
                }

        }

        public static Eagle GetEagleData()
        {
            // With ts stamped at 10000 ms, a call at 10150 (age 150 < 200) returns the cache,
            // while one at 10250 fetches again.
            if (EagleCache!= null && !DISABLED_CACHE && DateTimeOffset.Now.ToUnixTimeMilliseconds() - EagleCache.ts < cacheExpMs)
                return EagleCache;
            
            string data = GetAllEagleString();
            // An empty string means the request failed; null is returned and EagleCache is left
            // for the caller to overwrite.
            if (data.Length < 1)
                return null;

            EagleCache = JsonConvert.DeserializeObject<Eagle>(data);

            // Stamped after deserialization, so the age counts from when the data was received.
            EagleCache.ts = DateTimeOffset.Now.ToUnixTimeMilliseconds();
            return EagleCache;
            
        }
        public static string CleanData(string data)
        {
            
            // Service placeholders and empty strings all collapse to NO_VALID_DATA.
            if ((data == "N.A.") || (data == "--") || (data == "---") || (data.Length < 1))
                return NO_VALID_DATA;
            else if(data.Contains("°F"))
            {
                isF = true;
                // E.g. "68°F" becomes "68", then (68 − 32) × 5 / 9 = 20 gives "20"; "50.5°F" gives
                // 10.28 after rounding.
                return FtoC_str(data.Replace("°F",""));
            }
            return data;
            
        }
        private static string FtoC_str(string fahStr)
        {
            // Invariant culture makes a dot decimal parse and print the same under any system
            // locale.
            double fah = double.Parse(fahStr, CultureInfo.InvariantCulture);
            double output = (((fah - 32) * 5) / 9);
            return Math.Round(output, 2).ToString(CultureInfo.InvariantCulture);
        }

        private static void DisposeEagleObj()
        {
            EagleCache = null;
        }

        public static void Wait(int ms) {
            Thread.Sleep(ms);
        }

        public static bool Get_SwitchStatus(int idx) {
            EagleCache = GetEagleData();
            if (EagleCache == null)
            {
                tl.LogMessage("DEBUG/Get_SwitchLabel/ERROR", "EagleLastData is null!");
                return false;
            }
            Outlet ou = EagleCache.EagleOutlets[idx];
            // Hub outlets 7–10 report an explicit status flag; the 12v and RCA outlets 0–6 count
            // as on when their voltage is above zero.
            if (idx>=7)
            return ou.status == 1;
            else
            return ou.voltage > 0;
        }
        public static void Set_SwitchStatus(int idx, bool status)
        {
            int port_idx = ChoosePortIdx(idx);
            string cmd_string;
            // Regulated outputs take a voltage instead of a state: idx 5 on goes to port 6 as
            // setregout?idx=6&volt=<RCA6Volts>, off sends volt=0, while idx 2 on becomes
            // setpwrout?idx=3&state=1.
            if (idx >= 4 && idx <= 6)
            {
                double vol = ChooseCustomVoltage(port_idx);
                cmd_string = $"{ChooseSetCmd(idx)}idx={port_idx}&volt={(status ? vol.ToString(CultureInfo.InvariantCulture) : "0")}";
            }
            else
                cmd_string = $"{ChooseSetCmd(idx)}idx={port_idx}&state={(status ? "1" : "0")}";
            tl.LogMessage("DEBUG/Set_SwitchStatus", $"set status:{status} to idx:{idx}");
            tl.LogMessage("DEBUG/Set_SwitchStatus", "cmd sent:"+cmd_string);
            SetEaglecmd(cmd_string);
        }

        public static string Get_SwitchLabel(int idx)
        {
            EagleCache = GetEagleData();
            if (EagleCache == null)
            {
                tl.LogMessage("DEBUG/Get_SwitchLabel/ERROR", "EagleLastData is null!");
                return null;
            }
            return EagleCache.EagleOutlets[idx].label;
        }

        public static void Set_SwitchLabel(int idx, string label)
        {
            // Escaping keeps spaces, & or = in the label from splitting the query string; a null
            // label is sent as an empty one.
            string safeLabel = label == null ? "" : Uri.EscapeDataString(label);
            string cmd_string = $"{ChooseSetCmd(idx)}idx={ChoosePortIdx(idx)}&label={safeLabel}";
            tl.LogMessage("DEBUG/Set_SwitchLabel", $"set label:{label} to idx:{idx}");
            SetEaglecmd(cmd_string);
        }

        /// <summary>
        /// Groups match ChooseSetCmd; indexes above 10 give an empty string.
        /// </summary>
        public static string Get_SwitchDescr(int idx)
        {
            string value = "";
            if (idx <= 3) value = "12v";
            if (idx >= 4 && idx <= 6) value = "RCA";
            if (idx >= 7 && idx <= 10) value = "USB";
            return value;
        }

        /// <summary>
        /// Uses the current snapshot without refreshing it, so it only has effect after a
        /// successful read; each of the eleven outlets gets its group name as type.
        /// </summary>
        public static void Set_SwitchDescr_ALL() {
            if (EagleCache == null)
            {
                tl.LogMessage("DEBUG/Set_SwitchDescr_ALL/ERROR", "EagleLastData is null!");
                return;
            }
            for(int i = 0; i < EagleSwitchNumber; i++)
            EagleCache.EagleOutlets[i].type = Get_SwitchDescr(i);
        }

        /// <summary>
        /// Maps a switch index to its command group: 0–3 power outputs, 4–6 regulated outputs, 7–10
        /// hub ports; indexes above 10 give an empty prefix.
        /// </summary>
        public static string ChooseSetCmd(int idx)
        {
            if (idx <= 3)
                return "setpwrout?";
            if (idx >= 4 && idx <= 6)
                return "setregout?";
            if (idx >= 7 && idx <= 10)
                return "setpwrhub?";
            return "";
        }
        /// <summary>
        /// Converts to the service's one-based port numbers: 0–6 become 1–7, while hub indexes
        /// restart at 1, e.g. 8 → 2.
        /// </summary>
        public static int ChoosePortIdx(int idx)
        {
            if (idx<=3)
                return idx+1;
            if (idx >= 4 && idx <= 6)
                return idx+1;
            if (idx >= 7 && idx <= 10)
                return idx - 6;
            return 0;
        }
        /// <summary>
        /// Takes the port number, not the switch index, so 5–7 match the regulated outputs produced
        /// by ChoosePortIdx; any other port gives 0.
        /// </summary>
        public static double ChooseCustomVoltage(int idxPort)
        {
            switch (idxPort)
            {
                case 5:
                    return Double.Parse(Properties.Settings.Default.RCA5Volts, CultureInfo.InvariantCulture);
                case 6:
                    return Double.Parse(Properties.Settings.Default.RCA6Volts, CultureInfo.InvariantCulture);
                case 7:
                    return Double.Parse(Properties.Settings.Default.RCA7Volts, CultureInfo.InvariantCulture);
            }
            return 0;
        }
    }

    // Per-device connection counter
    public class DeviceHardware
    {
        internal int count { get; set; }

        internal DeviceHardware()
        {
            count = 0;
        }
    }

    /// <summary>
    /// Method order mirrors the native vtable, since InterfaceIsIUnknown binds calls by slot
    /// position; reordering the methods would call the wrong one.
    /// </summary>
    [ComImport]
    [ComVisible(false)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("00000001-0000-0000-C000-000000000046")]
    public interface IClassFactory
    {
        void CreateInstance(IntPtr pUnkOuter, ref Guid riid, out IntPtr ppvObject);
        void LockServer(bool fLock);
    }


}
