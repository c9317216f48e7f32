using System.Collections.Generic;
using System.IO.Ports;

namespace ASCOM.Giotto
  {
  /// <summary>
  /// A serial port of this machine, as the setup dialog lists it.
  /// </summary>
  public class COMPortInfo
    {
    public string Name { get; set; }
    public string Description { get; set; }

    public static List<COMPortInfo> GetCOMPortsInfo() {
      List<COMPortInfo> comPortInfoList = new List<COMPortInfo>();
      foreach (string name in SerialPort.GetPortNames()) {
        comPortInfoList.Add(new COMPortInfo { Name = name, Description = "Serial port" });
        }
      return comPortInfoList;
      }
    }
  }
