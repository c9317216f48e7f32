// Stand-in of the local web service of the power box: HEAD / answers 200; /getall returns the 11
// outlets with the sensor, eye and dark-mode parts; /setpwrout? (12 V ports 1-4), /setregout?
// (adjustable ports 5-7, volt=) and /setpwrhub? (USB ports 1-4) take idx= the hardware port and
// state=, volt= or label=; /getecco returns the sensor; /geteye the selected eye, /geteye?idx=N eye N.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace Devices
{
    public class WebService : IDisposable
    {
        public class Outlet
        {
            public int status;
            public double voltage;
            public string label;
            public string type;
        }

        public class Eye
        {
            public float value;
            public string error;
        }

        public readonly Outlet[] Outlets = Enumerable.Range(0, 11).Select(i => new Outlet { label = "Out" + (i + 1) }).ToArray();
        /// <summary>The sensor as the service reports it: values with their decimal point, or "--".</summary>
        public readonly Dictionary<string, object> Ecco = new Dictionary<string, object>
        {
            ["ecco"] = "Connected", ["temp"] = "12.5", ["hum"] = "70.5", ["pressure"] = "1009.5", ["temp5"] = "10.25",
            ["temp6"] = "--", ["temp7"] = "--", ["dew"] = "7.2", ["auto5"] = 1, ["auto6"] = 0, ["auto7"] = 0,
        };
        /// <summary>Eye 0 looks near the pole, eye 1 towards the sun.</summary>
        public readonly Eye[] Eyes = { new Eye { value = 0 }, new Eye { value = 35.5f } };
        public int SelectedEye = 1;
        public int DarkModeActive;

        private readonly HttpListener listener = new HttpListener();

        public WebService(int port = 1380)
        {
            listener.Prefixes.Add($"http://localhost:{port}/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                HttpListenerResponse response = context.Response;
                string body;
                try
                {
                    lock (this)
                        body = Answer(context.Request.Url.AbsolutePath.Trim('/'), context.Request.QueryString);
                }
                catch (Exception)
                {
                    body = null;
                }
                response.StatusCode = body == null ? 404 : 200;
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "not found");
                response.ContentType = "application/json";
                if (context.Request.HttpMethod != "HEAD")
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }
        }

        private string Answer(string path, System.Collections.Specialized.NameValueCollection query)
        {
            switch (path)
            {
                case "":
                    return "";
                case "getall":
                    return JsonConvert.SerializeObject(new
                    {
                        EagleOutlets = Outlets,
                        ecco = Ecco,
                        eye = Eyes[SelectedEye],
                        darkmode = new { darkModeActive = DarkModeActive },
                    });
                case "getecco":
                    return JsonConvert.SerializeObject(Ecco);
                case "geteye":
                    return JsonConvert.SerializeObject(query["idx"] == null ? Eyes[SelectedEye] : Eyes[int.Parse(query["idx"])]);
                case "setpwrout":
                    return SetOutlet(int.Parse(query["idx"]) - 1, query, 12.0);
                case "setregout":
                    return SetOutlet(int.Parse(query["idx"]) - 1, query, 0);
                case "setpwrhub":
                    return SetOutlet(int.Parse(query["idx"]) + 6, query, 5.0);
            }
            return null;
        }

        private string SetOutlet(int index, System.Collections.Specialized.NameValueCollection query, double onVolts)
        {
            Outlet outlet = Outlets[index];
            if (query["label"] != null)
                outlet.label = query["label"];
            if (query["volt"] != null)
            {
                outlet.voltage = double.Parse(query["volt"], CultureInfo.InvariantCulture);
                outlet.status = outlet.voltage > 0 ? 1 : 0;
            }
            if (query["state"] != null)
                outlet.voltage = (outlet.status = query["state"] == "1" ? 1 : 0) * onVolts;
            return JsonConvert.SerializeObject(outlet);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
