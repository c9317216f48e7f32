// Stand-in of the ECCO environment sensor: 9600 baud, "\r" line end. "#GW!" returns its reading,
// "#ECCO2;Sn..;Ta..;Ha..;Pa..;T5..;T6..;T7..;St..;Ls..", each value without its decimal point
// (two decimals), or N.A. for a probe that is not attached; "#CA!" calibrates and returns
// "#CAOK!"; "#SL;n!" sets the dark-mode flag Ls and returns "#SLOK!".
using System;
using System.Globalization;

namespace Devices
{
    public class Ecco : SerialDevice
    {
        public string Model = "ECCO2";
        public string SerialNumber = "E2-0042";
        public double? Temperature = 21.5, Humidity = 55.25, Pressure = 1013.2, Temp5 = 18.5, Temp6 = 19.75, Temp7 = null;
        /// <summary>The status word, sent as a decimal number.</summary>
        public int Status;
        /// <summary>The dark-mode flag; with none, the reading leaves the Ls field out.</summary>
        public int? Ls = 0;
        public int Calibrations;

        public Ecco(string portName) : base(portName, 9600, "\r") { }

        private static string Raw(double? value) =>
            value == null ? "N.A." : Math.Round(value.Value * 100).ToString(CultureInfo.InvariantCulture);

        protected override string Answer(string request)
        {
            if (request == "#GW!")
                return $"#{Model};Sn{SerialNumber};Ta{Raw(Temperature)};Ha{Raw(Humidity)};Pa{Raw(Pressure)};" +
                       $"T5{Raw(Temp5)};T6{Raw(Temp6)};T7{Raw(Temp7)};St{Status}" + (Ls == null ? "" : $";Ls{Ls}");
            if (request == "#CA!")
            {
                Calibrations++;
                return "#CAOK!";
            }
            if (request.StartsWith("#SL;") && request.EndsWith("!") && int.TryParse(request.Substring(4, request.Length - 5), out int ls))
            {
                Ls = ls;
                return "#SLOK!";
            }
            return "#ERR!";
        }
    }
}
