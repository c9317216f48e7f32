// Stand-in of the flat-field panel (Giotto) and of the motorised cover (Alto): 115200 baud, one
// JSON request a line, {"req":{"get"|"set"|"cmd":{...}}}, and one JSON reply a line that mirrors
// the request under "res" with the values filled in from the device's state; a bare get returns
// the whole state. A set of MOT1.POSITION moves the cover there over a few seconds.
using System;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Devices
{
    public class GiottoAlto : SerialDevice
    {
        /// <summary>Position steps a move makes every 100 ms: 0 to 100 takes 2.5 s.</summary>
        public const int Step = 4;

        private readonly JObject state;
        private readonly Timer motor;
        private int target;

        public GiottoAlto(string portName, string model) : base(portName, 115200, "\n")
        {
            state = new JObject(
                new JProperty("MODNAME", model),
                new JProperty("LEDBLINKSTATUS", ""),
                new JProperty("SWVERS", new JObject(new JProperty("SWAPP", "1.3.8"))),
                new JProperty("DIMLEDS", "on"));
            if (model == "ALTO")
                state["MOT1"] = new JObject(new JProperty("POSITION", 0), new JProperty("STATUS", new JObject(new JProperty("MST", "stop"))));
            else
            {
                state["LIGHT"] = 0;
                state["LIGHT_STATUS"] = "off";
                state["BRIGHTNESS"] = 0;
            }
            motor = new Timer(_ => MoveStep(), null, 100, 100);
        }

        /// <summary>A value of the state by its path, such as "MOT1.POSITION"; a test may set one too.</summary>
        public JToken this[string path]
        {
            get { lock (state) return state.SelectToken(path)?.DeepClone(); }
            set { lock (state) ((JValue)state.SelectToken(path)).Value = ((JValue)value).Value; }
        }

        protected override string Answer(string request)
        {
            JObject req = (JObject)JObject.Parse(request)["req"];
            JObject res = new JObject();
            lock (state)
            {
                foreach (JProperty kind in req.Properties())
                {
                    if (kind.Name == "get")
                        res["get"] = kind.Value is JObject query ? Fill(query, state) : state.DeepClone();
                    else
                    {
                        foreach (JValue leaf in kind.Value.SelectTokens("..*").OfType<JValue>().ToList())
                            Apply(kind.Name, leaf.Path.Substring(kind.Value.Path.Length + 1), leaf);
                        res[kind.Name] = kind.Value.DeepClone();
                    }
                }
            }
            return new JObject(new JProperty("res", res)).ToString(Formatting.None);
        }

        private static JObject Fill(JObject query, JToken from)
        {
            JObject answer = new JObject();
            foreach (JProperty p in query.Properties())
            {
                JToken value = from?[p.Name];
                answer[p.Name] = p.Value is JObject sub ? (JToken)Fill(sub, value) : value?.DeepClone() ?? "";
            }
            return answer;
        }

        private void Apply(string kind, string path, JValue value)
        {
            switch (path)
            {
                case "LIGHT":
                    state["LIGHT"] = value.Value<int>();
                    state["LIGHT_STATUS"] = value.Value<int>() == 0 ? "off" : "on";
                    break;
                case "BRIGHTNESS":
                    state["BRIGHTNESS"] = Math.Max(0, Math.Min(114, value.Value<int>()));
                    break;
                case "DIMLEDS":
                    state["DIMLEDS"] = value.Value<string>();
                    break;
                case "MOT1.POSITION" when kind == "set":
                    target = Math.Max(0, Math.Min(100, value.Value<int>()));
                    if (target != state["MOT1"].Value<int>("POSITION"))
                    {
                        state["MOT1"]["STATUS"]["MST"] = "cstspeed";
                        MoveStep();
                    }
                    break;
                case "MOT1.MOT_STOP":
                    state["MOT1"]["STATUS"]["MST"] = "stop";
                    break;
            }
        }

        private void MoveStep()
        {
            lock (state)
            {
                if (state["MOT1"]?["STATUS"]?.Value<string>("MST") != "cstspeed")
                    return;
                int position = state["MOT1"].Value<int>("POSITION");
                position += Math.Sign(target - position) * Math.Min(Step, Math.Abs(target - position));
                state["MOT1"]["POSITION"] = position;
                if (position == target)
                    state["MOT1"]["STATUS"]["MST"] = "stop";
            }
        }

        public override void Dispose()
        {
            motor.Dispose();
            base.Dispose();
        }
    }
}
