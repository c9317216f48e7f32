/*
 * Holds the state that all driver instances share for up to four serial devices, a calibrator
 * (Giotto) and a cover (Alto) on a primary and on a secondary side, together with the plumbing
 * that talks to them. A command such as "get*BRIGHTNESS" is turned into a JSON request by Cmd2Jstr
 * and written by Write2Serial under one lock. SendSerialCmd then checks the reply, and Jstr2Cmd
 * reads it back at the matching path. Connecting runs InitSerial and PreFlightChecks for each
 * enabled device and records the results in the IsConn flags, which the other helpers check
 * together with the IsEn settings. Most failures come back as the ERR string rather than as
 * exceptions.
 */
using System;
using System.Linq;
using System.IO.Ports;
using System.Windows.Forms;

using ASCOM;
using ASCOM.DeviceInterface;
using ASCOM.Utilities;
using ASCOM.Utilities.Exceptions;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.CompilerServices;

namespace ASCOM.Giotto
  {
  public static partial class SharedResources
    {
    /// <summary>
    /// Created lazily by tl and null until first use.
    /// </summary>
    private static TraceLogger traceLogger = null;
    /// <summary>
    /// One lock covers all four ports, so only one request/reply exchange runs at a time across
    /// every device.
    /// </summary>
    private static readonly object lockObject = new object();

    public static double driverVersion = 1.4;

    public static bool IsConnAlto = false;
    public static bool IsConnGiotto = false;
    public static bool IsConnSecondaryAlto = false;
    public static bool IsConnSecondaryGiotto = false;

    /// <summary>
    /// Firmware minimums in the form IsSwOld builds, major*10000 + minor*100 + patch: 10307 is
    /// version 1.3.7 and 10308 is 1.3.8.
    /// </summary>
    public static readonly int MIN_VER_GIOTTO = 10307;
    public static readonly int MIN_VER_ALTO = 10308;

    // Serial port COM
    private static readonly SerialPort SharedSerial_giotto = new SerialPort();
    private static readonly SerialPort SharedSerial_alto = new SerialPort();
    private static readonly SerialPort SharedSerial_giotto2 = new SerialPort();
    private static readonly SerialPort SharedSerial_alto2 = new SerialPort();
    /// <summary>
    /// Sentinel that the serial and JSON helpers return in place of an exception; callers compare
    /// against it with ==.
    /// </summary>
    public static string ERR = "err";

    private static readonly bool GIOTTO_CACHE_DISABLED = true;
    private static readonly int cacheExpMs = 200;
    public static JsonSerializerSettings jsett = new JsonSerializerSettings {
      NullValueHandling = NullValueHandling.Ignore,
      };

    public const bool SerialCmdDebug = false;
    public static bool Debug = false;
    public static bool Str2JsonDebug = false;

    /// <summary>
    /// When true, the Alto status readers log every raw reply.
    /// </summary>
    public static bool DebugAlto = true;


    public static bool DebugGiotto = false;
    public static GiottoData GiottoCachedData;
    public static GiottoData Giotto2CachedData;

    #region traceLogger
    public static TraceLogger tl
      {
      get
        {
        // The enabled state follows the enTrace setting only when the logger is created; changing
        // the setting later does not affect a logger that already exists.
        if ( traceLogger == null )
          {
          traceLogger = new TraceLogger("", "GiottoAlto_SRV");
          if ( SharedResources.LoggingEnabled )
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

    public static bool LoggingEnabled
      {
      get
        {
        return ASCOM.Giotto.Properties.Settings.Default.enTrace;
        }
      }
    #endregion

    /// <summary>
    /// Values for the isAlto parameter of SendSerialCmd and Write2Serial.
    /// </summary>
    public const bool IS_ALTO = true;
    public const bool IS_GIOTTO = false;
    public static bool IsEnGiotto { get { return ASCOM.Giotto.Properties.Settings.Default.enGiotto; } }
    public static bool IsEnAlto { get { return ASCOM.Giotto.Properties.Settings.Default.enAlto; } }
    public static bool IsEnSecondaryGiotto { get { return ASCOM.Giotto.Properties.Settings.Default.enGiotto2; } }
    public static bool IsEnSecondaryAlto { get { return ASCOM.Giotto.Properties.Settings.Default.enAlto2; } }

    // Below would be better defined in each class, however the below allows the use of only on
    // COM port access object throughout all instances of the driver  in the one copy of the serial class
    // it does require a little understanding on your part to use it though
    public static SerialPort SerialGiotto
      {
      get {
        return SharedSerial_giotto;
        }
      }

    public static SerialPort SerialAlto
      {
      get {
        return SharedSerial_alto;
        }
      }
    public static SerialPort SerialSecondaryGiotto
      {
      get {
        return SharedSerial_giotto2;
        }
      }

    public static SerialPort SerialSecondaryAlto
      {
      get {
        return SharedSerial_alto2;
        }
      }

    public static string ComGiotto
      {
      get {
        return ASCOM.Giotto.Properties.Settings.Default.COMport_giotto;
        }
      }

    public static string ComAlto
      {
      get {
        return ASCOM.Giotto.Properties.Settings.Default.COMport_alto;
        }
      }
    public static string ComGiotto2
      {
      get {
        return ASCOM.Giotto.Properties.Settings.Default.COMport_giotto2;
        }
      }

    public static string ComAlto2
      {
      get {
        return ASCOM.Giotto.Properties.Settings.Default.COMport_alto2;
        }
      }

    public static bool InitSerial(bool isSec, bool isAlto) {
      string COM; SerialPort port; string dev;
      if (isSec) {
        COM = isAlto? Properties.Settings.Default.COMport_alto2 : Properties.Settings.Default.COMport_giotto2;
        port = isAlto? SerialSecondaryAlto: SerialSecondaryGiotto;
        dev = isAlto? "ALTO2": "GIOTTO2";
        }
      else {
        COM = isAlto? Properties.Settings.Default.COMport_alto : Properties.Settings.Default.COMport_giotto;
        port = isAlto? SerialAlto: SerialGiotto;
        dev = isAlto? "ALTO1": "GIOTTO1";
        }

      // An already open port is reused as it is: its settings are not re-applied and the call
      // counts as success.
      if (port.IsOpen) {
        tl.LogMessage("DEBUG/InitSerial/ERROR", dev + " COM already connected, skipping init");
        return true;
        }

      // A missing or empty port name fails without touching the port.
      if (COM == null) {
        tl.LogMessage("DEBUG/InitSerial/ERROR", "no " + dev + " com saved, abort com init!");
        return false;
        }
      if (COM.Length < 1) {
        tl.LogMessage("DEBUG/InitSerial/ERROR", dev + " com saved is not valid, abort com init!");
        return false;
        }

      tl.LogMessage("DEBUG/InitSerial", "try to open " + COM + " for " + dev);
      try {
        port.PortName = COM;
        // Devices run at 115200 baud, 8 data bits, no parity, one stop bit and no handshake; reads
        // and writes time out after 2 s, which bounds each exchange in Write2Serial.
        port.BaudRate = 115200;
        port.Parity = Parity.None;
        port.StopBits = StopBits.One;
        port.DataBits = 8;
        port.Handshake = Handshake.None;

        port.ReadTimeout = 2000;  //milliseconds
        port.WriteTimeout = 2000;

        port.Open(); //opens the serial port with the parameters defined above
        tl.LogMessage("DEBUG/InitSerial", string.Format("no error opening serial of{0}, connected? {1}", dev, port.IsOpen));

        }
      catch (Exception ex) {
        // Any failure to open shows a message box and returns false, and the port stays closed.
        MessageBox.Show("error connecting " + dev + " to " + COM);
        tl.LogMessage("DEBUG/InitSerial", "error init " + dev + " serial ex: " + ex.Message);
        return false;
        }

      return port.IsOpen;
      } //end func


    /// <summary>
    /// isAlto defaults to false, so CloseSerial(isSec) closes the Giotto port of that side.
    /// </summary>
    public static void CloseSerial(bool isSec, bool isAlto = false) {
      SerialPort port; string dev;
      if (isSec) {
        port = isAlto ? SerialSecondaryAlto : SerialSecondaryGiotto;
        dev = isAlto? "ALTO2": "GIOTTO2";
        }
      else {
        port = isAlto? SerialAlto: SerialGiotto;
        dev = isAlto? "ALTO1": "GIOTTO1";
        }
      // The connection flag is cleared before the port is closed, so other helpers stop treating
      // the device as connected even if Close throws.
      if (isAlto) {
        if (isSec) { IsConnSecondaryAlto = false; }
        else { IsConnAlto = false; }
        }
      else {
        if (isSec) { IsConnSecondaryGiotto = false; }
        else { IsConnGiotto = false; }
        }
      tl.LogMessage("DEBUG/ThrowSerial", "terminating " + dev + " serial");
      try {
        // Errors from Close or Dispose are only logged.
        port.Close();
        port.Dispose();
        }
      catch (Exception) {
        tl.LogMessage("DEBUG/ThrowSerial/ERROR", "terminating " + dev + " serial");
        }
      }

    public static bool PreFlightChecks_Alto(bool isSec) {
      return PreFlightChecks(isSec, true);
      }

    public static bool PreFlightChecks_Giotto(bool isSec) {
      return PreFlightChecks(isSec, false);
      }

    /// <summary>
    /// Opens the port and validates the device with one full "get" query before the device may
    /// count as connected. The module name must be readable and must contain ALTO or GIOTTO as
    /// requested, the LED blink status must not report low input power, the firmware must meet the
    /// minimum, and any other blink status text counts as an error. Each failure shows a warning
    /// and returns false with the port left open for the caller to close.
    /// </summary>
    public static bool PreFlightChecks (bool isSec, bool isAlto) {
      string err = "";
      string COM;
      string cmdTag = isAlto? "ALTO" : "GIOTTO";
      string devTag = isSec? cmdTag + "2" : cmdTag + "1";
      if (isSec) {
        COM = isAlto? Properties.Settings.Default.COMport_alto2 : Properties.Settings.Default.COMport_giotto2;
        }
      else {
        COM = isAlto? Properties.Settings.Default.COMport_alto : Properties.Settings.Default.COMport_giotto;
        }
      tl.LogMessage("PreFlightChecks_" + devTag, "started procedure");

      if (!InitSerial(isSec, isAlto)) {
        err = "Failed to open serialCOM:" + COM + " for " + devTag;
        tl.LogMessage("PreFlightChecks_" + devTag + "/ERROR", err);
        ShowWarning(err);
        return false;
        }
      tl.LogMessage("PreFlightChecks_" + devTag, "serial is OK");

      // A bare "get" asks for the whole device state; the raw reply is kept and each needed field
      // is read from it with Jstr2Cmd.
      string dataGet = SendSerialCmd("get", isAlto, false, isSec);
      string modName = Jstr2Cmd(dataGet, "get.MODNAME");
      if ((modName == ERR) || (dataGet == ERR)) {
        err = "Connected to an unrecognized device";
        tl.LogMessage("PreFlightChecks_" + devTag + "/ERROR", err);
        ShowWarning(err);
        return false;
        }
      tl.LogMessage("PreFlightChecks_" + devTag, "connected succesfully to JALLETIX device");

      // A device of the other kind on this port fails here, because its module name lacks the
      // requested tag.
      if (!modName.Contains(cmdTag)) {
        err = "Connected to wrong JALLETIX dev: You are tying to connect a " + cmdTag + ", but this is a " + modName;
        tl.LogMessage("PreFlightChecks_" + devTag + "/ERROR", err);
        ShowWarning(err);
        return false;
        }
      tl.LogMessage("PreFlightChecks_" + devTag, "connected succesfully to " + cmdTag);

      // Jstr2Cmd turns an empty field into ERR, so a device with no blink status gives ERR and
      // passes both checks on it.
      string err1 = Jstr2Cmd(dataGet, "get.LEDBLINKSTATUS");
      if (err1.ToUpper().Contains("POWERINLESS11VOLTS")) {
        err = "Error with the 12v input of " + modName + ", please check the connector";
        tl.LogMessage("PreFlightChecks_" + devTag + "/ ERROR", err);
        ShowWarning(err);
        return false;
        }
      tl.LogMessage("PreFlightChecks_" + devTag, "12v is ok");

      // Each dotted part of the version must parse as an integer, or IsSwOld throws from
      // int.Parse.
      string swapp = Jstr2Cmd(dataGet, "get.SWVERS.SWAPP");
      int min = isAlto? MIN_VER_ALTO : MIN_VER_GIOTTO;
      if (IsSwOld(swapp, min)) {
          err = "Your " + modName + " has an old fw, please upgrade it by using PLAY first, then connect to ASCOM";
          tl.LogMessage("PreFlightChecks_" + devTag + "/ERROR", err);
          ShowWarningPlay(err);
          return false;
          }
      tl.LogMessage("PreFlightChecks_" + devTag, "fw is ok");

      if ((err1.Length > 0) && (err1!=ERR)) {
        err =  "Error from " + modName + ": " + err1;
        tl.LogMessage("PreFlightChecks_" + devTag + "/ERROR", err);
        ShowWarning(err);
        return false;
        }
      tl.LogMessage("PreFlightChecks_" + devTag, "no other errors, all clear");
      return true;
      } //end func

    /// <summary>
    /// Dark mode is reported when the device says its LEDs are OFF, the inverse that SetDarkMode
    /// uses when it sends "off" for true; an empty reply is forced to false.
    /// </summary>
    private static bool IsDrkMdWithChecks(string data) {
      if (data.Length > 0) {
        return (data.ToUpper() == "OFF");
        }
      else {
        tl.LogMessage("IsDrkMdWithChecks/Error", "received bad raw value: " + data + ", forcing to FALSE!");
        return false;
        }
      }

    /// <summary>
    /// Only the enable settings are checked, not the connection flags, and a device that can't
    /// answer gives ERR, which counts as not dark. With both devices enabled, dark mode is true
    /// only if both report it.
    /// </summary>
    public static bool GetDarkMode(bool isSec) {
      bool isEnGiotto = isSec ? IsEnSecondaryGiotto : IsEnGiotto;
      bool isEnAlto = isSec ? IsEnSecondaryAlto : IsEnAlto;
      string devTag = isSec ? "Secondary-" : "Primary-";
      bool retvalue;

      bool isDrkmdGiotto = false;
      bool isDrkmdAlto = false;
      if (!isEnGiotto && !isEnAlto) {
        tl.LogMessage(devTag + "IsDarkMode-get/warning:", "no device enabled!");
        return false;
        }

      if (isEnGiotto) {
        string res = Giotto_SendSerialCmd("get*DIMLEDS", true, isSec);
        tl.LogMessage(devTag + "Giotto/IsDarkMode-get", "leds are: " + res);
        isDrkmdGiotto = IsDrkMdWithChecks(res);
        }
      if (isEnAlto) {
        string res = Alto_SendSerialCmd("get*DIMLEDS", true, isSec);
        tl.LogMessage(devTag + "Alto/IsDarkMode-get", "leds are: " + res);
        isDrkmdAlto = IsDrkMdWithChecks(res);
        }
      if (isEnGiotto & isEnAlto) {
        tl.LogMessage("IsDarkMode-get:", string.Format("{0}Dev isDrkmdGiotto-{1}, isDrkmdAlto-{2}", devTag, isDrkmdGiotto, isDrkmdAlto));
        retvalue = isDrkmdGiotto & isDrkmdAlto;
        }
      else if (isEnGiotto) {
        retvalue = isDrkmdGiotto;
        }
      else if (isEnAlto) {
        retvalue = isDrkmdAlto;
        }
      else {
        tl.LogMessage("IsDarkMode-get/error:", "something strage happened with dev toggles");
        retvalue = false;
        }
      tl.LogMessage(devTag + "IsDarkMode-get:", string.Format("_isDrkmd-{0}", retvalue));
      return retvalue;
      }

    public static void SetDarkMode(bool value, bool isSec) {
      bool isEnGiotto = isSec ? IsEnSecondaryGiotto : IsEnGiotto;
      bool isEnAlto = isSec ? IsEnSecondaryAlto : IsEnAlto;
      string devTag = isSec ? "Secondary-" : "Primary-";

      if (!isEnGiotto && !isEnAlto) {
        tl.LogMessage(devTag + "IsDarkMode-set/warning:", "no device enabled!");
        return;
        }

      // True sends "off" and false sends "on", and the same command goes to every enabled device;
      // the replies are not checked.
      string set2send = value? "off": "on";
      if (isEnGiotto) {
        Giotto_SendSerialCmd("cmd*DIMLEDS*" + set2send, false, isSec);
        tl.LogMessage(devTag + "Giotto/IsDarkMode-set", "sending--> " + set2send);
        }
      if (isEnAlto) {
        Alto_SendSerialCmd("cmd*DIMLEDS*" + set2send, false, isSec);
        tl.LogMessage(devTag + "Alto/IsDarkMode-set", "sending--> " + set2send);
        }
      }


    public static string Giotto_SendSerialCmd(string cmd, bool returnParsedData, bool isSec) {
      return SendSerialCmd(cmd, IS_GIOTTO, returnParsedData, isSec);
      }

    public static string Alto_SendSerialCmd(string cmd, bool returnParsedData, bool isSec) {
      return SendSerialCmd(cmd, IS_ALTO, returnParsedData, isSec);
      }

    /// <summary>
    /// Trace for "get*BRIGHTNESS" with parsing on: Cmd2Jstr builds
    /// {"req":{"get":{"BRIGHTNESS":""}}}, and the reply is read at get.BRIGHTNESS, which Jstr2Cmd
    /// prefixes with res and upper-cases.
    /// </summary>
    public static string SendSerialCmd(string cmd, bool isAlto, bool returnParsedData, bool isSec) {
      string res = "";

      string jstr = Cmd2Jstr(cmd);
      res = Write2Serial(jstr, isAlto, isSec);

      // A reply that starts with ERR in any case, or an empty one, is collapsed to ERR; replies
      // that aren't parsed come back raw.
      if (res.ToUpper().StartsWith("ERR")) { return ERR;  }
      if (res.Length < 1)        { return ERR;  }
      if (returnParsedData)      { return Jstr2Cmd(res, cmd.Replace("*","."));  }
      else                       { return res; }
      }


    /// <summary>
    /// Sends one line and blocks for one reply line on the chosen port. Single quotes are turned
    /// into double quotes first, so callers may write JSON with ' quotes. A closed port leaves res
    /// as ERR, and a reply that doesn't arrive within the port's ReadTimeout raises
    /// TimeoutException out of this method.
    /// </summary>
    public static string Write2Serial (string tmp, bool isAlto, bool isSec) {
      string res = ERR;
      SerialPort port;
      if (isSec) {
        port = isAlto? SerialSecondaryAlto : SerialSecondaryGiotto;
        }
      else {
        port = isAlto? SerialAlto : SerialGiotto;
        }

      // The write and the read sit inside the same lock, so no other thread's exchange can run
      // between a request and its reply.
      lock (lockObject)
        {
        tmp = tmp.Trim();
        tmp = tmp.Replace("'", "\"");
        if (port.IsOpen) {
          port.WriteLine(tmp);
          res = port.ReadLine();
          res = res.Trim();
          }
        else
          {
          tl.LogMessage("SendSerial", "COM not connected or occupied");
          }
        } //end lock

      return res;
      }

    //ANCHOR cmd2jstr
    public static string Cmd2Jstr(string cmd) {
      if (cmd.Length < 1) {
        return ERR;
        }

      // Prefixes "req" and splits on '*': the leading tokens become nested objects, and the last
      // two become a key and its value. Trace for "set*MOT1*POSITION*50": the tokens req, set,
      // MOT1, POSITION, 50 build req.set.MOT1, then add POSITION with 50, giving
      // {"req":{"set":{"MOT1":{"POSITION":50}}}}.
      cmd = "req*" + cmd;
      string[] cmds = cmd.Split('*');
      int len = cmds.Length;

      // A bare "get" has nothing to nest, so the full-state request is returned ready-made;
      // Write2Serial swaps its single quotes.
      if ((len == 2) && (cmds[1] == "get")) {
        return "{'req':{'get': ''}}";
        }

      JObject o = new JObject();
      string keyPath = "";
      for (int i = 0 ; i < len ; i++) {
        string curr;
        // Index 0 is "req" and index 1 is the verb, which is kept as given so the switch on
        // cmds[1] matches the lower-case get, set and cmd; later tokens are upper-cased.
        if (i > 1) { curr = cmds[i].ToUpper(); }
        else { curr = cmds[i]; }

        switch (i) {
          case 0:
            o.Add(curr, new JObject());
            keyPath = keyPath + cmds[i];
            break;


          case int _ when (i > 0 && i < (len - 2)):
            ((o.SelectToken("$." + keyPath)) as JObject).Add(curr, new JObject());
            keyPath = keyPath + "." + curr;
            break;


          // The key and its value are both consumed here; ++i moves past the value, so the loop
          // ends after it.
          case int _ when (i == (len - 2)):
            JObject curObj = (o.SelectToken("$." + keyPath)) as JObject;
            string tmp = cmds[++i];
            double tmpf;
            // A comma is accepted as the decimal separator and parsing is culture-invariant, so
            // "1,5" and "1.5" both read as 1.5.
            bool isNum = double.TryParse(tmp.Replace(',', '.'),
                                         System.Globalization.NumberStyles.Any,
                                         System.Globalization.CultureInfo.InvariantCulture,
                                         out tmpf);
            // Numeric cmd values under MOT1 are sent as integers and other numeric cmd values keep
            // their fraction, while set values are always truncated to int.
            bool isInt = (cmds[2] == "MOT1");
            keyPath = keyPath + "." + curr.ToUpper();
            if (i > 1) { keyPath = keyPath + "." + tmp.ToUpper(); }
            switch (cmds[1]) {
              case "get":
                // For get, a DEG or ARCSEC unit becomes the key's value, and any other last token
                // becomes an empty sub-object: get*MOT1*POSITION gives {"MOT1":{"POSITION":""}}.
                if (tmp == "DEG" || tmp == "ARCSEC" || tmp == "deg") {
                  curObj.Add(curr, tmp.ToUpper());
                  }
                else {
                  curObj.Add(curr, new JObject(new JProperty(tmp, "")));
                  }
                break;
              case "set":
                if (isNum) {
                  curObj.Add(curr, (int)tmpf);
                  }
                else {
                  curObj.Add(curr, tmp);
                  }
                break;
              case "cmd":
                // A motor command becomes a key with an empty value: cmd*MOT1*MOT_STOP gives
                // {"MOT1":{"MOT_STOP":""}}.
                if (curr == "MOT1" || curr == "MOT2") {
                  curObj.Add(curr, new JObject(new JProperty(tmp, "")));
                  }
                else if (isNum) {
                  if (isInt) {
                    curObj.Add(curr, (int)tmpf);
                    }
                  else {
                    curObj.Add(curr, tmpf);
                    }
                  }
                else {
                  curObj.Add(curr, tmp);
                  }
                break;
              } //end switch type
            break;
          } //end switch num of params
        } //end for
      string ret = o.ToString(Newtonsoft.Json.Formatting.None);
      if (Str2JsonDebug) {
        tl.LogMessage("Cmd2Jstr", "created Json: " + ret);
        }

      return ret;
      }

    //ANCHOR jstr2cmd
    public static string Jstr2Cmd(string json, string keyPath) {
      string[] toRevert = { "DEG", "RAD", "deg", "rad" };
      // The path gets a res prefix and is upper-cased, and the whole reply is upper-cased too, so
      // matching ignores case and returned text comes back upper-case: a reply field "stop" is
      // returned as "STOP".
      keyPath = "res." + keyPath;
      keyPath = keyPath.ToUpper();

      if (json.Length < 1) {
        tl.LogMessage("Jstr2Cmd", "received invalid json");
        return ERR;
        }
      // These markers are removed before the text is parsed as JSON.
      json = json.Replace("#GS!", "").Replace("#GR!", "").Replace("#GW!", "");
      string jsonToUse = json.ToUpper();

      if (Debug) { tl.LogMessage("Jstr2Cmd", "received keypath: " + keyPath); }
      if (Debug) { tl.LogMessage("Jstr2Cmd", "received json: " + json); }

      if (json.Length < 0) {
        tl.LogMessage("Jstr2Cmd", "received invalid json");
        return ERR;
        }

      // For a unit key such as DEG, the unit segment is dropped from the path and its bracketed
      // form from the reply, so the value is read one level up.
      foreach (string tmp in toRevert) {
        if (keyPath.Contains(tmp)) {
          keyPath = keyPath.Replace("." + tmp, "");
          jsonToUse = jsonToUse.Replace("[" + tmp + "]", "");
          }
        }

      string ret = ERR;
      try {
        // Malformed JSON, such as an error text from the device, throws here, and a missing path
        // makes SelectToken return null so that ToString throws; both are caught and ERR is kept.
        var o = JObject.Parse(jsonToUse);
        ret = o.SelectToken(keyPath).ToString();
        }
      catch (Exception) {
        tl.LogMessage("parseJData", "Err parsing json, keyPath" + keyPath + ", offended Jstring:"+jsonToUse);
        }
      if (Debug) { tl.LogMessage("Jstr2Cmd", "data parsed: " + ret); }
      // An empty value at the path is treated like a missing one and returns ERR.
      if (ret.Length > 0) { return ret; }
      else {
        tl.LogMessage("parseJData", "found empty string inside jRes for req:" + keyPath);
        return ERR;
        }
      }

    public static bool ShowWarning (string text) {
      return (MessageBox.Show(text,
                      "Warning",
                      MessageBoxButtons.OK, MessageBoxIcon.Warning) == DialogResult.OK);
      }

    /// <summary>
    /// Once the warning is acknowledged, opens a downloads web page through the shell; the result
    /// is false when opening fails with an exception that gets logged.
    /// </summary>
    public static bool ShowWarningPlay (string text) {
      bool ret = true;
      if (ShowWarning(text)) {
        try
          {
          System.Diagnostics.Process.Start("https://www.vendor.example/info/downloads.html");
          }
        catch (System.ComponentModel.Win32Exception noBrowser)
          {
          if (noBrowser.ErrorCode == -2147467259)
            {
            // No browser available. It even includes virtual machines, which might not have the browser installed.
            tl.LogMessage("ShowWarningPlay/openBrowser", noBrowser.Message);
            ret = false;
            }
          }
        catch (System.Exception other)
          {
          tl.LogMessage("ShowWarningPlay/openBrowser", other.Message);
          ret = false;
          }
        }
      return ret;
      }

    /// <summary>
    /// Builds a number from a dotted version and pads missing parts with 0. For example, "1.3.7"
    /// reversed to 7, 3, 1 gives 7 + 3*100 + 1*10000 = 10307, and "1.3" becomes 1.3.0 = 10300,
    /// which is below MIN_VER_GIOTTO.
    /// </summary>
    public static bool IsSwOld (string toTest, int min) {
      string[] tmp = toTest.Split('.');
      int found = tmp.Length;
      if (found < 3) { Array.Resize(ref tmp, 3); }
      for (int i = found; i < 3; i++) {
        tmp[i] = "0";
        }
      Array.Reverse(tmp);
      int realVal = 0;
      for (int i = 0; i < tmp.Length; i++) {
        realVal = realVal + int.Parse(tmp[i])*Convert.ToInt32(Math.Pow(100, i));
        }
      bool ret = realVal < min;
      tl.LogMessage("IsFwOld", string.Format("fw found {0}, min ver {1}, isOld? {2}", realVal, min, ret));
      return ret;
      } //end func IsFwOld

    private static void wait(int ms) {
      System.Threading.Thread.Sleep(ms);
      }

    public static bool GiottoAlto_GetConnected(bool isSec) {
      string index;
      string devTag;
      bool isConnAlto, isConnGiotto;
      if (isSec) {
        index = "2";
        devTag = "Secondary-";
        isConnAlto = IsConnSecondaryAlto;
        isConnGiotto = IsConnSecondaryGiotto;
        }
      else {
        index = "1";
        devTag = "Primary-";
        isConnAlto = IsConnAlto;
        isConnGiotto = IsConnGiotto;
        }
      tl.LogMessage(devTag + "Connected-get", string.Format("Alto{0}:{1}, Giotto{2}:{3}", index, isConnAlto, index, isConnGiotto));

      // A side counts as connected when either of its two devices is.
      if (isConnAlto | isConnGiotto) {
        return true;
        }
      return false;
      }

    public static void GiottoAlto_SetConnected (bool value, bool isSec) {
      string devTag;
      bool isEnGiotto, isEnAlto;
      if (isSec) {
        devTag = "Secondary-";
        isEnGiotto = IsEnSecondaryGiotto;
        isEnAlto = IsEnSecondaryAlto;
        }
      else {
        devTag = "Primary-";
        isEnGiotto = IsEnGiotto;
        isEnAlto = IsEnAlto;
        }


      tl.LogMessage(devTag + "Connected-set", string.Format("conn?--> {0}", value));
      // Connecting runs the checks for each enabled device on its own, so a device that fails is
      // left disconnected while the other can still succeed; HelperException is thrown when
      // neither device is enabled.
      if (value == true) {
        if (!isEnGiotto && !isEnAlto) {
          if (isSec) {
            IsConnSecondaryGiotto = IsConnSecondaryAlto = false;
            }
          else {
            IsConnGiotto = IsConnAlto = false;
            }
          throw new ASCOM.Utilities.Exceptions.HelperException("No OTA" + (isSec ? "2" : "1") + "devices enabled, please open settings and enable at least one of your devices");
          }

        bool retGiotto; bool retAlto;
        if (isEnGiotto) {
          retGiotto = PreFlightChecks_Giotto(isSec);
          // A device that fails its checks does not keep its port.
          if (!retGiotto) CloseSerial(isSec);
          tl.LogMessage("Connecting " + devTag + "Giotto", string.Format("res--> {0}", retGiotto));
          }
        else {
          tl.LogMessage(devTag + "Giotto", "is disabled, skipping");
          retGiotto = false;
          }
        if (isEnAlto) {
          retAlto = PreFlightChecks_Alto(isSec);
          if (!retAlto) CloseSerial(isSec, true);
          tl.LogMessage("Connecting " + devTag + "Alto", string.Format("res--> {0}", retAlto));
          }
        else {
          tl.LogMessage(devTag + "Alto", "is disabled, skipping");
          retAlto = false;
          }
        if (isSec) {
          IsConnSecondaryGiotto = retGiotto;
          IsConnSecondaryAlto = retAlto;
          }
        else {
          IsConnGiotto = retGiotto;
          IsConnAlto = retAlto;
          }
        // Dark mode is read back from the devices and stored in the enDrkMode setting; the setting
        // is not saved here.
        ASCOM.Giotto.Properties.Settings.Default.enDrkMode = GetDarkMode(isSec);
        }
      else {
        // Disconnecting closes the ports of enabled devices only, and CloseSerial also clears
        // their connection flags.
        if (isEnGiotto) CloseSerial(isSec);
        if (isEnAlto) CloseSerial(isSec, true);
        }
      }//end connected

    /// <summary>
    /// Top of the Giotto's raw brightness scale; Val2perc and Perc2val map it to and from 0-100 %.
    /// </summary>
    public static readonly int maxGiottoBrigth = 114;
    /// <summary>
    /// Returned by GetMaxBrightness for both sides.
    /// </summary>
    public static int MaxGiottoBrightness = 100;

    /// <summary>
    /// Scales a raw value to percent and clamps the result to 0-100: 57 gives 5700/114 = 50, and
    /// 114 gives 100.
    /// </summary>
    public static int Val2perc(int val) {
      if (val == 1) { return 1; }
      if (val == 0) { return 0; }
      int perc = (int)Math.Round((double)(val * 100) / maxGiottoBrigth, 0);
      if (perc < 0) { perc = 0; }
      if (perc > 100) { perc = 100; }
      return perc;
      }

    /// <summary>
    /// Scales a percent to the raw range with Math.Round's default round-half-to-even: 50 % gives
    /// 57, while 25 % gives 28.5, which rounds to 28. Results are clamped to 0-114.
    /// </summary>
    public static int Perc2val(int perc) {
      int tmp = (int)Math.Round((double)(perc * maxGiottoBrigth) / 100);
      if (tmp > maxGiottoBrigth) { tmp = maxGiottoBrigth; }
      if (tmp < 0) { tmp = 0; }
      return tmp;
      }

    public static bool IsGiottoOk(bool isSec) {
      bool isconn = isSec? IsConnSecondaryGiotto : IsConnGiotto;
      bool isen = isSec? IsEnSecondaryGiotto : IsEnGiotto;
      return isen && isconn;
      }

    public static CalibratorStatus GetGiottoStatus(bool isSec) {
      CalibratorStatus ret ;
      bool isEn = isSec? IsEnSecondaryGiotto : IsEnGiotto;
      bool isConn = isSec? IsConnSecondaryGiotto : IsConnGiotto;
      string devTag = isSec? "Giotto2/" : "Giotto1/";
      if (!isEn || !isConn) {
        tl.LogMessage(devTag + "CalibStat-Get", string.Format("Giotto not present, IsEnGiotto:{0} - IsConnGiotto:{1}", isEn, isConn));
        return CalibratorStatus.NotPresent;
        }

      string res = Giotto_SendSerialCmd("get*LIGHT_STATUS", true, isSec);
      if (DebugGiotto) {
        tl.LogMessage(devTag + "CalibStat-Get/debug", "Giotto status: " + res);
        }

      if (res == ERR) {
        tl.LogMessage(devTag + "Brightness-Get/error", "Bad res from Giotto");
        return CalibratorStatus.Error;
        }

      //CalibratorStatus: Off / Not ready / Ready / Unknown / Error
      switch (res.ToLower()) {
        case "on":       ret = CalibratorStatus.Ready; break;
        case "lighting": ret = CalibratorStatus.Ready; break;
        case "fading":   ret = CalibratorStatus.NotReady; break;
        case "off":      ret = CalibratorStatus.Off; break;
        default:
          tl.LogMessage(devTag + "CalibratorStatus-Get/error", "unknown Giotto state: " + res);
          ret = CalibratorStatus.Error;
          break;
        }
      tl.LogMessage(devTag + "CalibratorStatus-Get", string.Format("ASCOM res: {0}", ret));
      return ret;
      } //end func

    /// <summary>
    /// Unlike GetGiottoStatus, this does no enable or connection check; a failed exchange returns
    /// -1, and a non-numeric reply makes int.Parse throw.
    /// </summary>
    public static int GetBrightness(bool isSec) {
      string devTag = isSec? "Giotto2/" : "Giotto1/";
      string res = Giotto_SendSerialCmd("get*BRIGHTNESS", true, isSec);
      if (DebugGiotto) {
        tl.LogMessage(devTag + "Brightness-Get/debug", "Res from Giotto: " + res);
        }
      int ret;
      if (res == ERR) {
        tl.LogMessage(devTag + "Brightness-Get/error", "bad res from Giotto, fallback to -1");
        ret = -1;
        }
      else {
        ret = Val2perc(int.Parse(res));
        }
      tl.LogMessage(devTag + "Brightness-Get", string.Format("ASCOM res: {0}", ret));
      return ret;
      } //end func


    public static int GetMaxBrightness(bool isSec) {
      return MaxGiottoBrightness;
      } //end func

    /// <summary>
    /// Builds the request by hand and writes it directly, which skips Cmd2Jstr and the reply checks
    /// in SendSerialCmd, and the reply is discarded. Brightness must be 0-100 % and is sent as a
    /// raw value through Perc2val, while lght goes in unchanged.
    /// </summary>
    public static void HandleGiottoLeds(int lght, int brgt, bool isSec) {
      if (brgt > 100 || brgt < 0) {
        tl.LogMessage("CalibratorOn/error", string.Format("ASCOM invalid value:{0}, provide [0-100]", brgt));
        throw new InvalidValueException("please provide [0-100] value");
        }
      int val = Perc2val(brgt);
      _ = Write2Serial("{'req':{'set': {'LIGHT': " + lght + ",'BRIGHTNESS':" + val + "}}}", IS_GIOTTO, isSec);
      } //end func

    }
  } //end namespace
