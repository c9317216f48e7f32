/*
 * Reads the Alto cover state by asking the motor for its position and, between the end positions,
 * for its motion status, then maps the replies onto ASCOM CoverStatus values; disabled or
 * disconnected units report NotPresent and failed serial exchanges report Error.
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

namespace ASCOM.Giotto
  {
  public static partial class SharedResources
    {
    public static CoverStatus GetAltoStatus(bool isSec) {
      bool isEn = isSec? IsEnSecondaryAlto: IsEnAlto;
      bool isConn = isSec? IsConnSecondaryAlto: IsConnAlto;
      string devTag = isSec? "Alto2/" : "Alto1/";

      if (!isEn || !isConn) {
        tl.LogMessage(devTag + "CoverState-Get", string.Format("Alto not present, IsEnAlto:{0} - IsConnAlto:{1}", isEn, isConn));
        return CoverStatus.NotPresent;
        }

      string res = Alto_SendSerialCmd("get*MOT1*POSITION", true, isSec);
      if (DebugAlto) {
        tl.LogMessage(devTag + "CoverState-Get/debug", "Pos from Alto: " + res);
        }

      if (res == ERR) {
        tl.LogMessage(devTag + "CoverState-Get/error", "Bad res from Alto");
        return CoverStatus.Error;
        }

      // The reply has passed the ERR check but must still be an integer; any other text makes
      // int.Parse throw.
      int pos = int.Parse(res);
      CoverStatus ret ;

      if ( pos == 0 ) {
        ret = CoverStatus.Closed;
        }
      else if ( pos == 100 ) {
        ret = CoverStatus.Open;
        }
      else {
        // Between 0 and 100 the state comes from the motor status, so a cover stopped part-way
        // reports Unknown.
        ret = GetAltoMovingStatus(isSec);
        }
      tl.LogMessage(devTag + "CoverState-Get", string.Format("Res: {0}", ret));
      return ret;
      } //end function

    public static CoverStatus GetAltoMovingStatus(bool isSec) {
      string devTag = isSec? "Alto2/" : "Alto1/";

      string res = Alto_SendSerialCmd("get*MOT1*STATUS*MST", true, isSec);
      if (DebugAlto) {
        tl.LogMessage(devTag + "CoverState-Get/debug", "Mst of Alto: " + res);
        }

      if (res == ERR) {
        tl.LogMessage(devTag + "CoverState-Get/error", "Bad res from Alto-mot1");
        return CoverStatus.Error;
        }

      // Replies pass through Jstr2Cmd, which upper-cases the JSON, so they are compared
      // lower-cased; only constant speed counts as Moving, while acceleration, deceleration and
      // stop all give Unknown.
      if (res.ToLower() == "stop")   { return CoverStatus.Unknown; }
      if (res.ToLower() == "cstspeed")  {return CoverStatus.Moving; }
      if (res.ToLower() == "acc")   { return CoverStatus.Unknown; }
      if (res.ToLower() == "dec")   { return CoverStatus.Unknown; }
      return CoverStatus.Unknown;
      } //end function

    } //end loop
  }  //end namespace
