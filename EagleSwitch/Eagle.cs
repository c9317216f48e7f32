using System.Collections.Generic;

namespace ASCOM.EagleSwitch
{
    /// <summary>
    /// One reading of the box, as /getall returns it; the outlets are listed by client index
    /// (0 to 3 are 12 V, 4 to 6 adjustable, 7 to 10 USB).
    /// </summary>
    public class Eagle
    {
        public long ts { get; set; }
        public List<Outlet> EagleOutlets { get; set; }
    }

    public class Outlet
    {
        // 1 is on; read for the USB outlets only.
        public int status { get; set; }
        // Above zero is on for the 12 V and adjustable outlets.
        public double voltage { get; set; }
        public string label { get; set; }
        public string type { get; set; }
    }
}
