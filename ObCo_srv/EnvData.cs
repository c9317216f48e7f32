namespace ASCOM.ObCo_srv
{
    /// <summary>
    /// What /getall returns: the sensor, the eye and the dark-mode flag.
    /// </summary>
    public class EnvData
    {
        public Ecco ecco { get; set; }
        public Eye eye { get; set; }
        public DarkMode darkmode { get; set; }
    }

    /// <summary>
    /// One sensor reading; the values are text, as the sensor or the web service sends them.
    /// </summary>
    public class Ecco
    {
        public string ecco { get; set; }
        public string sn { get; set; }
        public string temp { get; set; }
        public string hum { get; set; }
        public string pressure { get; set; }
        public string temp5 { get; set; }
        public string temp6 { get; set; }
        public string temp7 { get; set; }
        public string dew { get; set; }
        // Fields, not properties: ErrorManager takes them by ref.
        public int auto5;
        public int auto6;
        public int auto7;
        public long ts { get; set; }
    }

    public class Eye
    {
        public float value { get; set; }
        public string error { get; set; }
    }

    public class DarkMode
    {
        // 1 is dark mode on.
        public int darkModeActive { get; set; }
    }
}
