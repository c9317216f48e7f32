using ASCOM.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Net;

using System.Windows.Forms;
namespace ASCOM.ObCo_srv
{
    public static class SharedResources
    {
        // Shared serial port. This will allow multiple drivers to use one single serial port.

        private static readonly object lockObject = new object(); 
        private static SerialPort s_sharedSerial = new SerialPort(); // shared serial port

        /// <summary>
        /// This is the reference count behind Connected. It is also exposed through connections,
        /// which can overwrite it without the lock.
        /// </summary>
        private static int s_connectionCount = 0;                  // counter
        public static bool isConnected = false;                  // permits to avoir multiple request alla method Connected
        public static bool isWs = false;                       // flag to notify if use WS or serial
        public static bool isEccoConn = false;                     // flag to notify if ecco is connected to cc
        public static bool isSerialConn = false;                    // flag to notify if serial channel is active
        public static bool serialReqInProgress = false;           // flag to notify if serial req is in progress
        public static ASCOM.Utilities.TraceLogger Tracer           // TraceLogger
        {
            get
            {
                if (traceLogger == null)
                {
                    // The logger is created on first use, and Enabled follows enTrace only at that
                    // moment. CloseComunicationChannel disposes and clears it, so the next use
                    // creates a new one and rereads the setting.
                    traceLogger = new ASCOM.Utilities.TraceLogger("", "JALLETIX_ObservingConditions");
                    if (ObCo_srv.Properties.Settings.Default.enTrace)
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
        /// <summary>
        /// trace logger obj
        /// </summary>
        static TraceLogger traceLogger = null; // static to hold a reference to the trace logger between OC device instances
        public static double driverVersion = 3.0; // driver version
        public static string invalidCom = ""; // stores the com that returns invalid data

        public static bool isEcco2 = false; // flag to notify if an ECCO2 is connected

        public static SerialPort SharedSerial
        {
            get

            { return s_sharedSerial; }
        }

        public static int connections
        {
            get
            { return s_connectionCount; }
            set
            { s_connectionCount = value; }
        }

        /// <summary>
        /// DiscoverSelectedEye overwrites this with 0 or 1.
        /// </summary>
        public static int eyeIdx = 98; // stores the index of the connected eye
        /// <summary>
        /// eccodata cache
        /// </summary>
        public static Ecco eccoData = null; // stores the latest data received from the ecco
        /// <summary>
        /// eyedata cache
        /// </summary>
        public static Eye eyeData = null; // stores the latest data received from the eye
        /// <summary>
        /// eagledata cache
        /// </summary>
        public static EnvData EagleData = null; // stores the latest data received from the eagle
        /// <summary>
        /// cache expiration time in ms
        /// </summary>
        static int cacheExpMs = 500; // cache expiration time in ms

        /// <summary>
        /// Only GetEccoObj checks this; full web-service fetches are never cached.
        /// </summary>
        public static bool DISABLED_CACHE = false; // disable the cache for debugging purposes and run every request to the device
        /// <summary>
        /// ecco calib response
        /// </summary>
        public static string CALIB_OK = "#CAOK!"; // calib response
        public static string ERR = "ERROR"; // error response
        /// <summary>
        /// This is the marker CleanData uses on the web-service path; the serial path uses "NaN".
        /// </summary>
        public static string NO_VALID_DATA = "--"; // no valid data response
        public static bool isFahrenheit = false; // flag to notify conversion
        public static bool firstReq = true; // flag to notify first request
        

        // eagle url
        private static string EagleUrl = ObCo_srv.Properties.Settings.Default.useCustomWs == true ? ObCo_srv.Properties.Settings.Default.customEagleUrl : "http://localhost:1380";

        private static Dictionary<string, DeviceHardware> connectedDevices = new Dictionary<string, DeviceHardware>();

        /// <summary>
        /// set the connection status
        /// </summary>
        public static bool Connected
        {
            get
            {
                // This returns the channel state, not the reference count.
                return isConnected;
            }

            set
            {
                // The lock serialises connect and disconnect counting; of the other members only
                // EccoRw's request flag and the device counts take it.
                lock (lockObject)
                {
                    if (value == true)
                    {
                        // if this is the first connection, find the com channel
                        if (s_connectionCount == 0)
                        {
                            // The channel is probed only on the first connection. Later
                            // connections share whatever channel the first one found.
                            FindComunicationChannel();
                        }

                        // increment connection counter
                        s_connectionCount++;
                        return;
                    }
                    // decrement connection counter, never below zero, so that a surplus disconnect
                    // does not stop the next connect from finding the channel
                    if (s_connectionCount > 0)
                        s_connectionCount--;

                    //when no one is using the driver
                    //close the serial port and dispose

                    if (s_connectionCount <= 0)
                    {
                        CloseComunicationChannel();
                    }
                }           
            }
        }

        /// <summary>
        /// find the connected channel for communication and set the isWs flag accordingly and set isEccoConn flag
        /// </summary>
        public static void FindComunicationChannel()
        {
            // The web service is preferred. Serial is used only when the ping fails.
            if (PingEagle())
            {
                isWs = true;
                isConnected = true;
            }
            // if serial port exists
            else
            {
                isWs = false; // set the communication flag to serial
                isSerialConn = true; // set the serial port flag to true
                // call method once to initialize serial connection if not already
                if (!SharedSerial.IsOpen)
                {
                    isConnected = InitSerial(); // set the connected flag
                }
            }

            // This primes the ecco cache and sets isEccoConn for whichever channel was chosen.
            GetEccoObj(); // call method to set the isEccoConn flag
        }

        /// <summary>
        /// close the com channel
        /// </summary>
        public static void CloseComunicationChannel()
        {
            // only close if serial port
            if (!isWs)
            {
                // Only the serial path holds a resource to release. The flags and caches below are
                // reset on both paths.
                SharedSerial.Close();
                SharedSerial.Dispose();
            }

            isWs = false;
            isEccoConn = false;
            isConnected = false;
            invalidCom = "";
            isEcco2 = false;
            eccoData = null;
            eyeData = null;
            EagleData = null;
            // The logger, if one was made since it was last dropped, is dropped here; the Tracer
            // getter recreates it on next use.
            if (traceLogger != null)
            {
                traceLogger.Enabled = false;
                traceLogger.Dispose();
            }
            traceLogger = null;
            isSerialConn = false;
        }

        /// <summary>
        /// method to check the device status eagle or serial and eventually modify the connected flags. This method should be called on setcomconnected
        /// </summary>
        public static void CheckDevStatus()
        {
            EnvData res = GetEagleObj();
            // GetEagleObj returns null whenever isWs is false, so this method only re-detects the
            // web service while already in web-service mode.
            if (res == null)
            {
                isWs = false;
                // if serial port is closed
                if (!SharedSerial.IsOpen)
                {
                    isConnected = false;
                    isEcco2 = false;
                    isEccoConn = false;
                }
            }
            else
            {
                isWs = true;
                isConnected = true;
                EagleData = res;
                if(EagleData.ecco.ecco == "Not connected")
                {
                    isEcco2 = false;
                    isEccoConn = false;
                }
            }
        }

        public static void UpdateDrkmStatus(int data)
        {
            bool drkmStatus;
            if (data > 1 || data < 0)
            {
                Tracer.LogMessage("DEBUG/CheckDrkm/ERROR", string.Format("bad drkmd flag received: {0}", data));
            }
            // Any value other than 1, including the out-of-range ones logged above, counts as off.
            drkmStatus = data == 1;
            if (isWs)
            {
                ObCo_srv.Properties.Settings.Default.enDrkMd = drkmStatus;
            }
            else
            {
                // On the serial channel the stored flag is the inverse of the reported one. This
                // pairs with SetDrkmSerialEcco, which sends 0 when dark mode is enabled.
                ObCo_srv.Properties.Settings.Default.enDrkMd = !drkmStatus;
            }
        }

        public static EnvData GetEnvData()
        {
            bool isDataValid = false; // a flag to check if data is valid
            EnvData envData = new EnvData(); // the return object
           
            // in ws to request ecco data the methods is different and the 6 and 7 channels are not supported
            // get data with eagle
            if (isWs)
            {
                EnvData res = GetEagleObj(); // the request to eagle
                if (res != null)
                {
                    // This local hides the static eccoData field, but ParseEccoWsData still
                    // overwrites the static cache as a side effect.
                    Ecco eccoData = ParseEccoWsData(res.ecco); // parse ecco json data
                    if (eccoData != null)
                    {
                        // set the ecco object only if the ecco json data field for ecco object is connected
                        envData.ecco = eccoData; // set the ecco object
                        isDataValid = true;
                    }
                    else
                    {
                        Tracer.LogMessage("DEBUG/GetEnvData/ERROR", "bad parsing of ecco data");
                    }
                    Eye eyeData = ParseEyeData(res.eye); // parse eye json data
                    if (eyeData != null)
                    {
                        envData.eye = eyeData;
                        isDataValid = true;
                    }
                    else
                    {
                        Tracer.LogMessage("DEBUG/GetEnvData/ERROR", "bad parsing of eye data");
                    }
                }
                else
                {
                    Tracer.LogMessage("DEBUG/GetEnvData/ERROR", "didn't received res from eagle");
                }
            }
            // get data with serial
            else
            {
                Ecco serialEcco = GetEccoObj(); // get the ecco object with serial
                if(serialEcco != null)
                {
                    envData.ecco = serialEcco;
                    isDataValid = true;
                }
                else
                {
                    Tracer.LogMessage("DEBUG/GetEnvData/ERROR", "eccodata is null");
                }
            }

            // The result counts as valid if either the ecco or the eye part parsed. Over serial,
            // eye is always left unset.
            if (isDataValid)
            {
                // return the synthetic object
                return envData;
            }
            return null; // if bad data received, return null
        }
        #region serial
        /// <summary>
        /// init serial comunication method
        /// </summary>
        /// <returns></returns>
        public static bool InitSerial()
        {
            // prepare the com serial channel
            string selectedComPort = ObCo_srv.Properties.Settings.Default.COMport; // fetch com from saved data

            // check if already initialized
            if (SharedSerial.IsOpen)
            {
                Tracer.LogMessage("DEBUG/InitSerial/ERROR", "COM already connected, skipping init");
                return true;
            }
            // check if com is set
            if (selectedComPort == null)
            {
                Tracer.LogMessage("DEBUG/InitSerial/ERROR", "no com saved, abort com init!");
                return false;
            }
            if (selectedComPort.Length < 1)
            {
                Tracer.LogMessage("DEBUG/InitSerial/ERROR", "com saved is not valid, abort com init!");
                return false;
            }

            Console.WriteLine("try to open COM: " + selectedComPort); // log the act of opening a com

            try
            {
                invalidCom = ""; // reset the placeholder for catching invalid com
                SharedSerial.PortName = selectedComPort; // set the Comm channel from the saved data
                SharedSerial.BaudRate = 9600; // set the default value for the serial port of 9600 baud
                SharedSerial.Parity = Parity.None; // sets the default value for the serial port of Parity as none
                SharedSerial.StopBits = StopBits.One; // sets the default value for the serial port Stop Bits of 1
                SharedSerial.DataBits = 8; // sets the default value for the serial port Data Bits of 8
                SharedSerial.Handshake = Handshake.None; // sets no handshake
                // Set the read/write timeouts
                SharedSerial.ReadTimeout = 1000; // read timeout of 1000 ms
                SharedSerial.WriteTimeout = 1000; // write timeout of 1000 ms
                // WriteLine appends this terminator to each command, and ReadLine splits replies
                // on it.
                SharedSerial.NewLine = "\r"; // set the seperator for each command/response
                SharedSerial.Open(); // open the serial channel
                Console.WriteLine(string.Format("serial com isOpen?: {0}", SharedSerial.IsOpen));
            }
            catch (Exception ex)
            {
                // The failing port name is kept in invalidCom. The method then reports the result
                // through IsOpen rather than rethrowing.
                invalidCom = selectedComPort; // set the invalid com with the current port connected
                Console.WriteLine(string.Format("failed to open com {0}, ex:{1}", selectedComPort, ex));
            }
            return SharedSerial.IsOpen; // return if the serial port is opened
        }

        /// <summary>
        /// wrap the serial command to connect ecco
        /// </summary>
        /// <returns></returns>
        public static bool ConnectSerialEcco()
        {
            return InitSerial();
        }

        /// <summary>
        /// wrap the serial command to get ecco data
        /// </summary>
        /// <returns></returns>
        private static string GetSerialEcco()
        {
            return EccoRw("#GW!");
        }

        /// <summary>
        /// wrap the serial command to calibrate ecco
        /// </summary>
        /// <returns></returns>
        private static bool CalibSerialEcco()
        {
            // The reply is trimmed in EccoRw, so it must equal CALIB_OK exactly. ERR or any other
            // reply gives false.
            if (EccoRw("#CA!") == CALIB_OK)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// wrap the serial command to set drkmd
        /// </summary>
        /// <returns></returns>
        public static string SetDrkmSerialEcco(bool drkmdEn)
        {
            // Inverted to match UpdateDrkmStatus: true is sent as 0 and false as 1.
            int num = drkmdEn == true ? 0 : 1;
            return EccoRw(string.Format("#SL;{0}!", num));
        }

        /// <summary>
        /// function to write and read serial
        /// </summary>
        /// <returns></returns>
        private static string EccoRw(string cmd)
        {
            if (!SharedSerial.IsOpen)
            {
                Tracer.LogMessage("DEBUG/EccoRw/ERROR", "COM not opened!");
                return ERR; // serial port is not opened, return the error response
            }
            // The flag is tested and set under the lock, so only one caller takes the port. A second
            // caller arriving mid-request gets ERR straight away instead of waiting.
            lock (lockObject)
            {
                if (serialReqInProgress)
                {
                    // tmp fix for async bug
                    Tracer.LogMessage("DEBUG/EccoRw/ERROR", "waiting another res, discard this");
                    return ERR; // return the error response
                }
                // request start
                serialReqInProgress = true;
            }
            string Respo; // create a place holder for the response
            // try to write and read from serial port and handle timeout if serial doesn't respond
            try
            {
                SharedSerial.WriteLine(cmd); // send command to serial port
                // ReadLine blocks until the NewLine "\r" set in InitSerial arrives or until the
                // 1000 ms ReadTimeout expires. The timeout throws and is handled below.
                Respo = SharedSerial.ReadLine().Trim(); // make a reply object that has all the data from the serial
            }
            catch (Exception ex)
            {
                // A failed exchange records the port as invalid and releases the flag, so the next
                // request can try again.
                invalidCom = SharedSerial.PortName; // set the invalid com for settimg COM
                Tracer.LogMessage("DEBUG/EccoRw/ERROR", string.Format("ex: {0}", ex));
                serialReqInProgress = false; // release request flag
                return ERR; // return the error response
            }
            serialReqInProgress = false; // release request flag
            return Respo;
        }

        /// <summary>
        /// trim useless char from input serial res
        /// </summary>
        /// <param name="res"></param>
        /// <returns></returns>
        private static string CleanResSerial(string res)
        {
            res = res.Trim();
            // remove return character
            res = res.Replace("\r", "");
            // remove new line
            res = res.Replace("\n", "");
            // remove all
            res = res.Replace("\n", "").Replace("\r", "");
            return res;
        }
        #endregion serial

        #region WS
        /// <summary>
        /// get the ecco data from ECCO1 
        /// </summary>
        /// <returns></returns>
        private static Ecco GetWsEcco()
        {
            string ws_res = GetEagleData("getecco");
            if (ws_res.Length < 1)
            {
                Tracer.LogMessage("DEBUG/GetWsEcco/ERROR", "req from egale is null");
                return null;
            }
            // parse json
            return JsonConvert.DeserializeObject<Ecco>(ws_res);
        }

        private static Ecco ParseEccoWsData(Ecco newdata)
        {
            try
            {
                // the eccodata struct recorded in cache, update the local object from ws response
                if (newdata.ecco != "Not connected")
                {
                    isEccoConn = true; // is connected flag
                    eccoData = new Ecco()
                    {
                        ecco = newdata.ecco,
                        temp = CleanData(newdata.temp),
                        hum = CleanData(newdata.hum),
                        pressure = CleanData(newdata.pressure),
                        temp5 = CleanData(newdata.temp5),
                        temp6 = CleanData(newdata.temp6),
                        temp7 = CleanData(newdata.temp7),
                        dew = CleanData(newdata.dew),
                        auto5 = newdata.auto5,
                        auto6 = newdata.auto6,
                        auto7 = newdata.auto7,
                        ts = DateTimeOffset.Now.ToUnixTimeMilliseconds()
                    };

                    // check if is Ecco2 connected comparing the "pressure"
                    if (eccoData.pressure == NO_VALID_DATA)
                    {
                        // if pressure probe is not connected it is an ECCO1
                        eccoData.sn = "ECCO1";
                        isEcco2 = false;
                    }
                    else
                    {
                        eccoData.sn = "ECCO2";
                        isEcco2 = true;
                    }

                    return eccoData;
                }
                // ecco is not connected
                Tracer.LogMessage("DEBUG/ParseEccoWsData/ERROR", "ECCO is disconnected from EAGLE");
                isEccoConn = false;
                return null;
            }
            catch (Exception ex)
            {
                Tracer.LogMessage("DEBUG/ParseEccoWsData/ERROR", string.Format("ex: {0}", ex));
                return null;
            }
        }
        #endregion WS

        /// <summary>
        ///  ------------------------------------------
        ///  THE ECCO OBJ IS SHARED BY THE ABSTRACT DEVICE OC OBJECTS SO THE CONVERSION
        ///  HAPPENS IN THE DEVICE OC IF IT'S NEEDED
        ///  ------------------------------------------
        ///  
        /// <summary>
        /// get the ecco measurment, with all the control and casting needed from serial or ws
        /// and return a usable Ecco object
        /// </summary>
        /// <returns></returns>
        public static Ecco GetEccoObj()
        {
            // check the cache first if req is not expired
            if (eccoData != null && !DISABLED_CACHE)
            {
                //check for expiration
                DateTimeOffset ts_now = DateTimeOffset.Now;
                long ts_test = ts_now.ToUnixTimeMilliseconds();
                // Timestamps are Unix milliseconds. With ts = 1000, a call at 1400 returns the
                // cache (400 < 500), and a call at 1500 fetches again. A cache hit returns without
                // checking which channel produced it.
                if (ts_test - eccoData.ts < cacheExpMs)
                {
                    return eccoData;
                }
            }
            Ecco newEccoObj; // init the eccodata cache with the new object

            // method for ws
            if (isWs)
            {
                newEccoObj = GetWsEcco();
                // check if requested data is not null
                if (newEccoObj == null) { Tracer.LogMessage("DEBUG/GetEccoObj/ERROR", "req from eagle is null"); return null; }
                return ParseEccoWsData(newEccoObj);
            }
            // method for serial
            string serialResStr = GetSerialEcco();
            // check if is not null
            if (serialResStr.Length < 2)
            {
                return null;
            }
            // Serial failures come back as the ERR text rather than null, so they must be caught
            // here before the split.
            if (serialResStr == ERR) { return null; }
            // remove all the possible \n and \r at start and at end of string to get the correct split
            serialResStr = serialResStr.Trim();
            string[] sarr = serialResStr.Split(';'); // split the rows
            // Any header containing "#ECCO" is accepted, but only the exact field "#ECCO2" marks
            // an ECCO2.
            if (!sarr[0].Contains("#ECCO"))
            {
                isEccoConn = false;
                return null;
            }
            // check for ecco 2 connected
            if (sarr[0].Equals("#ECCO2"))
            {
                isEcco2 = true;
            }
            else
            {
                isEcco2 = false;
            }
            // format the res separing and formatting every return
            Ecco sigrcv = new Ecco()
            {
                sn = ParseEccoSerialData(sarr, "Sn"),         // sn
                temp = ParseEccoSerialData(sarr, "Ta"),      // temp
                hum = ParseEccoSerialData(sarr, "Ha"),       // hum
                pressure = ParseEccoSerialData(sarr, "Pa"),   // pressure
                temp5 = ParseEccoSerialData(sarr, "T5"),     // temp5
                temp6 = ParseEccoSerialData(sarr, "T6"),     // temp6
                temp7 = ParseEccoSerialData(sarr, "T7"),     // temp7
                ts = DateTimeOffset.Now.ToUnixTimeMilliseconds()
            };
            // cache the response
            eccoData = sigrcv;



            // checks for drkm and set driver var
            if (firstReq && int.TryParse(ParseEccoSerialData(sarr, "Ls"), out int drkm))
            {
                // This is read only on the first serial reply that holds the "Ls" field, because
                // nothing in this class sets firstReq back to true. A missing field gives "NaN",
                // which leaves the setting as it is until a reply holds it.
                UpdateDrkmStatus(drkm);
                firstReq = false;
            }

            // query error conditions
            string err = ParseEccoSerialData(sarr, "St");
            // These are zeroed before ErrorManager, so a status that fails to parse reports 0 for
            // all three probes.
            eccoData.auto5 = 0; // initialize the auto code respectively to 0, 1 and 2//
            eccoData.auto6 = 0;
            eccoData.auto7 = 0;
            ErrorManager(err, ref eccoData.auto5, ref eccoData.auto6, ref eccoData.auto7);
            eccoData.dew = CalcDewPoint(eccoData.temp, eccoData.hum);
            eccoData.ecco = "Connected";
            isEccoConn = true;
            return eccoData;
        }

        public static bool CalibEcco()
        {
            // method for Ws
            //if you are using WS the calibration is not needed they are already calibrated by Eagle system
            if (isWs)
                return true;
            // method for serial ecco
            return CalibSerialEcco();
        }

        #region utilities
        private static string CleanData(string data)
        {
            // check for no valid data and return --. this happens when a probe is detached
            if (data == "N.A." || data == "--" || data == "---" || data.Length < 1)
            {
                return NO_VALID_DATA;
            }
            // check for conversion needed
            if (data.Contains("\u00B0F"))
            {
                isFahrenheit = true;
                return FtoC_str(data.Replace("°F", ""));
            }
            return data; // return the sigle var from the array
        }

        /// <summary>
        /// internal method to check parse data from serial ecco
        /// this method is used to parse the data from the serial ecco
        /// </summary>
        /// <param name="arr"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private static string ParseEccoSerialData(string[] arr, string key)
        {
            // A missing key or a detached probe gives "NaN" here, while the web-service path uses
            // NO_VALID_DATA ("--"). Which marker appears depends on the channel.
            string res = "NaN";
            // The first element that contains the key wins, so the key text must not also appear
            // inside an earlier field of the packet.
            int indexOfKey = Array.FindIndex(arr, s => s.Contains(key));
            if (indexOfKey != -1)
            {
                // remove the key again and trim the space
                res = arr[indexOfKey].Replace(key, "").Trim();
                // check if NaN
                if (res == "N.A." || res == "--" || res == "---")
                {
                    res = "NaN";
                }
                // add the dot to temp hum and press
                else if (key.Contains("T") || key.Contains("Ha") || key.Contains("Pa"))
                {
                    // Serial values carry no decimal point, so one is inserted before the last two
                    // digits: "Ta2150" with the key removed becomes "2150", then "21.50". This
                    // assumes at least two characters; with fewer, Insert throws. The check is
                    // case-sensitive, so "St", "Sn" and "Ls" are left as they are, while Ta, T5,
                    // T6 and T7 all match "T".
                    res = res.Insert(res.Length - 2, ".");
                }
            }
            else
            {
                Console.WriteLine("key " + key + " not found in packet!");
            }
            return res;
        }
        #endregion utilities


        #region conversions

        /// <summary>
        /// convert from ecco.string to double using the InvariantCulture to convert using . as decimals
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static double ConvertEccoMeasurment(string data)
        {
            // The invariant culture is needed so that "21.50" parses under cultures with a comma
            // separator. "NaN" parses to double.NaN, while "--" throws a FormatException.
            return double.Parse(data, CultureInfo.InvariantCulture);
        }

        public static string FtoC_str(string fahStr)
        {
            // Parsed and printed with the invariant culture and rounded to 2 places: "100" gives
            // 37.78, and "68" gives "20".
            return ((Math.Round((double.Parse(fahStr, CultureInfo.InvariantCulture) - 32) * 5 / 9, 2)).ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// method to calcolate the dewpoint from the temp and humidity, it is used only to calc dewpoint in serial connection
        /// because ws already add a dewpoint calcolation
        /// </summary>
        /// <param name="temp"></param>
        /// <param name="humi"></param>
        /// <returns></returns>
        public static string CalcDewPoint(string temp, string humi)
        {
            // check for no valid data
            if (temp == "N.A." || humi == "N.A.")
            {
                return "NaN";
            }
            double t = ConvertEccoMeasurment(temp);
            double h = ConvertEccoMeasurment(humi);
            // formula to calcolate the dew point from the temp and humidity
            double b = 6.11 * Math.Pow(10, 7.5 * t / (237.7 + t));
            double c = (h * b) / 100;
            // ToString uses the current culture, so a comma decimal separator is changed to a dot
            // to keep the output parseable by ConvertEccoMeasurment.
            return Math.Round((-430.22 + 237.7 * Math.Log(c)) / (-Math.Log(c) + 19.08), 2).ToString().Replace(",", ".");
        }

        /// <summary>
        /// Error Manager method to identify ecco errors
        /// </summary>
        /// <param name="status"></param>
        /// <param name="state5"></param>
        /// <param name="state6"></param>
        /// <param name="state7"></param>
        private static void ErrorManager(string status, ref int state5, ref int state6, ref int state7)
        {
            // according to the 4-16 datasheet the last byte is the least significant so to check an error you have to convert to 
            // binary and check the single bits of each hex digit

            try
            {
                int stint = int.Parse(status);
                // The status arrives as decimal text and is shown as at least three hex digits, so
                // only the three highest digits are read. For example, "291" becomes 0x123, which
                // gives the digits '1', '2' and '3'. A value of 4096 or more has four digits, and
                // its last one is never checked. Text such as "NaN" makes int.Parse throw, and the
                // catch below leaves the three states as the caller set them (0).
                string statusHex = stint.ToString("X3");
                // Each hex digit becomes eight characters padded on the left, so indices 0-3 are
                // always '0'. Index 4 holds the 8s bit of that digit and index 7 holds the 1s bit.
                // For '2' this gives "00000010", so index 6 is set.
                string statusHex1 = Convert.ToString(Convert.ToInt32(statusHex[0].ToString(), 16), 2).PadLeft(8, '0');
                string statusHex2 = Convert.ToString(Convert.ToInt32(statusHex[1].ToString(), 16), 2).PadLeft(8, '0');
                string statusHex3 = Convert.ToString(Convert.ToInt32(statusHex[2].ToString(), 16), 2).PadLeft(8, '0');
                // BitArray built from a bool[] keeps the same index order, so array[i] matches
                // character i of the padded string.
                BitArray array1 = new BitArray(statusHex1.Select(c => c == '1').ToArray());
                BitArray array2 = new BitArray(statusHex2.Select(c => c == '1').ToArray());
                BitArray array3 = new BitArray(statusHex3.Select(c => c == '1').ToArray());

                // Each state is 0, 1 or 2. For 0x123: bit 2 of the middle digit is set, so state5
                // = 0. Bit 1 of the middle digit is clear, so state6 = 1, and its 8s bit is clear,
                // so it stays 1. The 8s bit of the last digit is clear, so state7 = 1, and the 4s
                // bit of the middle digit is clear, so it stays 1.
                state5 = 0;
                if (!array2[6])
                {
                    state5 = 1;
                    if (array1[7])
                    {
                        state5 = 2;
                    }
                }

                state6 = 0;
                if (!array2[7])
                {
                    state6 = 1;
                    if (array2[4])
                    {
                        state6 = 2;
                    }
                }

                state7 = 0;
                if (!array3[4])
                {
                    state7 = 1;
                    if (array2[5])
                    {
                        state7 = 2;
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.LogMessage("DEBUG/ErrManager/ERROR", string.Format("ex: {0}", ex));
            }
        }
        #endregion conversions

        #region Eagle
        /// <summary>
        /// wrapper to request ecco data to eagle
        /// </summary>
        /// <returns>json string</returns>
        public static string GetEagleData(string par)
        {
            // request start
            try
            {
                // make the request for the eagle url + param
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(EagleUrl + "/" + par);
                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

                // req response init
                using (HttpWebResponse eagleRes = (HttpWebResponse)request.GetResponse())
                {
                    using (System.IO.Stream stream = eagleRes.GetResponseStream())
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(stream))
                    {
                        return sr.ReadToEnd(); // return the json res string from eagle
                    }
                }

            }
            catch (Exception ex)
            {
                Tracer.LogMessage("DEBUG/GetEagleData/ERROR", string.Format("ex {0}", ex));
                // Failure is signalled by an empty string, and callers test Length < 1. No Timeout
                // is set here, so the HttpWebRequest default of 100 seconds applies.
                return "";
            }
        }

        /// <summary>
        /// method to ping eagle to check connectivity, if eagle does not respond in 800ms return false
        /// </summary>
        /// <returns></returns>
        public static bool PingEagle()
        {
            try
            {
                // make the request for the eagle url
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(EagleUrl);
                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                request.Method = "HEAD";
                // Only a 200 response counts. 4xx and 5xx responses surface as a WebException and
                // return false.
                request.Timeout = 800; // wait max 800 ms

                // return true or false according to the response
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse()) // get response from eagle
                {
                    return response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch (WebException ex)
            {
                Tracer.LogMessage("DEBUG/CheckEagle/ERROR", string.Format("ex:{0}", ex));

                return false;
            }
        }

        public static bool DiscoverSelectedEye()
        {
            // check the selected eye discovering wich one has sun alt at 99
            // 99 and 0 idx for other will always return 0 so i'm sure that the sun alt is one or the other
            try
            {
                float eySel;
                // fetch eyedata if connected, else call method to select the idx for eye 99
                if (eyeData != null)
                {
                    // if eye sun is connected extract the value without call eagle because it is updated every request
                    eySel = eyeData.value;
                }
                else
                {
                    // GetEye also replaces the eyeData cache through ParseEyeData.
                    eySel = GetEye(99).value;
                }
                // fetch the static eye alt that is 0; the cache is given back the selected eye
                // that GetEye(0) replaces
                Eye selectedEye = eyeData;
                float eyeNo = GetEye(0).value;
                eyeData = selectedEye;
                // Readings within 1 of eye 0 mean the selected eye is eye 0. Outside the
                // web-service mode, GetEye returns null, the access throws, and the method returns
                // false.
                if (Math.Abs(eySel - eyeNo) < 1)
                {
                    eyeIdx = 0; // the sun eye is the 0
                    return true;
                }
                eyeIdx = 1; // the sun eye is the 1
                return true;
            }
            catch (Exception ex)
            {
                Tracer.LogMessage("DEBUG/DiscoverSelectedEye/ERROR", string.Format("ex: {0}", ex));
                return false;
            }
        }

        /// <summary>
        /// method to get the eagle res based on the url in the bottom with the /getall it gets the all ws object
        /// </summary>
        /// <returns></returns>
        public static EnvData GetEagleObj()
        {
            if (!isWs)
            {
                Tracer.LogMessage("DEBUG/GetEagleObj/ERROR", "ws is not connected!");
                return null;
            }
            string ws_res = GetEagleData("getall");
            if (ws_res.Length < 1)
            {
                Tracer.LogMessage("DEBUG/GetEagleObj/ERROR", "ERR: req from egale is null");
                return null;
            }
            EnvData eagle_data = JsonConvert.DeserializeObject<EnvData>(ws_res);
            // check for drkm
            if (eagle_data != null)
            {
                // Every full fetch refreshes the dark-mode setting, with no caching.
                UpdateDrkmStatus(eagle_data.darkmode.darkModeActive);
            }
            // here it calls every time because it is not in the "cahed methods", so it gets updated data every time it is called
            return eagle_data;
        }

        /// <summary>
        /// parse the newly request eagle data and replace the cached eye
        /// </summary>
        /// <param name="newData"></param>
        /// <returns></returns>
        public static Eye ParseEyeData(Eye newData)
        {
            try
            {
                // check for error
                if (newData.error != null)
                {
                    Tracer.LogMessage("DEBUG/ParseEyeData/ERROR", "found " + newData.error + ", aborting");
                    return null;
                }
                // obj initialization
                eyeData = new Eye()
                {
                    value = newData.value
                };
                return eyeData; // return eye obj
            }
            catch (Exception ex)
            {
                Tracer.LogMessage("DEBUG/ParseEyeData/ERROR", string.Format("ex: {0}", ex));
                return null;
            }
        }

        /// <summary>
        /// wrapper to get the eye from eagle
        /// 0 = Vicino alla polare, 1 = verso il sole
        /// </summary>
        public static Eye GetEye(int idx = 99)
        {
            if (!isWs)
            {
                Tracer.LogMessage("DEBUG/GetEye/ERROR", "ws is not connected!");
                return null;
            }
            string ws_res;
            // check if methed is called from the discover method
            if (idx == 99)
            {
                ws_res = GetEagleData("geteye");
            }
            else
            {
                ws_res = GetEagleData(string.Format("geteye?idx={0}", idx));
            }
            // An empty reply after a failed request deserializes to null. ParseEyeData then throws
            // and catches, returning null.
            Eye eagle_data = JsonConvert.DeserializeObject<Eye>(ws_res);
            return ParseEyeData(eagle_data);
        }

        #endregion Eagle

        #region ConnectedDevices
        public static void Connect(string deviceId)
        {
            lock (lockObject)
            {
                // Each device id keeps its own count. Repeated Connect calls for the same id add
                // to it.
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
                // Disconnecting an unknown id does nothing. An entry is removed once its count
                // reaches 0.
                if (connectedDevices.ContainsKey(deviceId))
                {
                    connectedDevices[deviceId].count--;
                    if (connectedDevices[deviceId].count <= 0)
                    {
                        connectedDevices.Remove(deviceId);
                    }
                }
            }
        }

        /// <summary>
        /// method to get if device is connected
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public static bool IsConnected(string deviceId)
        {
            // An absent id counts as disconnected.
            lock (lockObject)
            {
                return connectedDevices.ContainsKey(deviceId) && connectedDevices[deviceId].count > 0;
            }
        }
        #endregion
    }
    #region extra
    /// <summary>
    /// This holds the per-device connection count for SharedResources. It starts at 0.
    /// </summary>
    public class DeviceHardware
    {
        internal int count { get; set; } // internal because is only accessed from the shared resources
        internal DeviceHardware() { count = 0; }
    }
    #endregion extra
}
