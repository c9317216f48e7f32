/*
 * Drives the Alto cover motor on the primary or secondary side: a position request goes out over
 * the shared serial link, then the motor status is polled until motion starts, while a stop
 * request is sent without any wait.
 */
using System;
using System.Net.NetworkInformation;

using ASCOM;
using ASCOM.DeviceInterface;

namespace ASCOM.Giotto
{
  public static partial class SharedResources
    {
    public static void SetPositionAlto(int perc, bool isSec) {
      bool isConn = isSec? IsConnSecondaryAlto: IsConnAlto;
      bool isEn = isSec? IsEnSecondaryAlto: IsEnAlto;
      string devTag = isSec? "Alto2/" : "Alto1/";

      // The connection flag and the enable setting must both be true; otherwise the call fails
      // with MethodNotImplementedException before anything is sent.
      if (!isConn || !isEn) {
        throw new MethodNotImplementedException();
        }

      Alto_SendSerialCmd(string.Format("set*MOT1*POSITION*{0}", perc), false, isSec);

      long startTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
      int waitMsStartMv = 2000;
      CoverStatus mst1 = CoverStatus.Unknown;
      // Polls every 200 ms for up to 2 s, and only CoverStatus.Moving ends the wait early; a
      // timeout is only logged, so the caller gets no error.
      while(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()-startTime<waitMsStartMv) {
        mst1 = GetAltoMovingStatus(isSec);
        if (mst1 == CoverStatus.Moving) {
          tl.LogMessage(devTag + " set-pos", devTag + " started!");
          return;
          }
        tl.LogMessage(devTag + " set-pos", string.Format("wait start moving, st:{0}", mst1));
        wait(200);
        }

      tl.LogMessage(devTag + " set-pos", string.Format("timeout {0} can't start moving, mot1-mst:{1}", devTag, mst1));
      }

    public static void StopAlto(CoverStatus state, bool isSec) {
      bool isConn = isSec? IsConnSecondaryAlto: IsConnAlto;
      bool isEn = isSec? IsEnSecondaryAlto: IsEnAlto;

      if (!isConn || !isEn) { throw new MethodNotImplementedException(); }

      Alto_SendSerialCmd("cmd*MOT1*MOT_STOP", false, isSec);
      }
    }
}
