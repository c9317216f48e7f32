using System.IO;
using System.Linq;
using ASCOM.ObCo_srv;
using ASCOM.Utilities;
using WebService = Devices.WebService;
using Ecco = ASCOM.ObCo_srv.Ecco;
using Xunit;
using Settings = ASCOM.ObCo_srv.Properties.Settings;

namespace Tests
{
    [Collection("devices")]
    public class ObCoTests
    {
        private readonly Rig rig;

        public ObCoTests(Rig rig)
        {
            this.rig = rig;
            Settings.Default.useCustomWs = true;
            Settings.Default.customEagleUrl = "http://localhost:" + Rig.WebPort;
            Settings.Default.COMport = Rig.EccoPort;
            Settings.Default.enTrace = false;
        }

        [Fact]
        public void WebServiceIsPickedAndRead()
        {
            // DarkModeActive = 1 on the service is what later turns enDrkMd on when the driver
            // connects.
            using (var service = new WebService(Rig.WebPort) { DarkModeActive = 1 })
            {
                // A full connect and disconnect first, so that the checks below run on a
                // reconnection.
                SharedResources.Connected = true;
                SharedResources.Connected = false;

                SharedResources.Connected = true;
                Assert.True(SharedResources.Connected);
                Assert.True(SharedResources.isWs);
                EnvData data = SharedResources.GetEnvData();
                Assert.Equal("12.5", data.ecco.temp);
                // "--" passes through unchanged for a probe without a reading.
                Assert.Equal("--", data.ecco.temp6);
                Assert.Equal("ECCO2", data.ecco.sn);
                Assert.Equal(35.5f, data.eye.value);
                Assert.True(Settings.Default.enDrkMd);
                Assert.True(SharedResources.CalibEcco());

                // The eye index follows the service's selection. eyeData is cleared before the
                // second discovery so that the change to eye 0 is picked up.
                Assert.True(SharedResources.DiscoverSelectedEye());
                Assert.Equal(1, SharedResources.eyeIdx);
                service.SelectedEye = 0;
                SharedResources.eyeData = null;
                Assert.True(SharedResources.DiscoverSelectedEye());
                Assert.Equal(0, SharedResources.eyeIdx);

                // With the Ecco reported as not connected, the status check clears only the Ecco
                // flag; the web service connection stays up.
                service.Ecco["ecco"] = "Not connected";
                SharedResources.CheckDevStatus();
                Assert.True(SharedResources.Connected);
                Assert.False(SharedResources.isEccoConn);

                SharedResources.Connected = false;
                Assert.False(SharedResources.Connected);
                Assert.False(SharedResources.isWs);
                // Disconnecting also drops the web service flag and the cached Ecco data.
                Assert.Null(SharedResources.eccoData);

                SharedResources.Connected = false;
                SharedResources.Connected = true;
                Assert.True(SharedResources.Connected);
                SharedResources.Connected = false;
            }
        }

        [Fact]
        public void SerialIsPickedWhenTheServiceIsDown()
        {
            rig.Ecco.Temperature = 21.5;
            rig.Ecco.Humidity = 55.25;
            rig.Ecco.Ls = 1;
            rig.Ecco.Model = "ECCO2";
            // firstReq is set again before connecting, as the static state may carry a cleared
            // value over from an earlier test.
            SharedResources.firstReq = true;
            SharedResources.Connected = true;
            try
            {
                Assert.True(SharedResources.Connected);
                Assert.False(SharedResources.isWs);
                Assert.True(SharedResources.isSerialConn);
                Assert.False(Settings.Default.enDrkMd);

                SharedResources.DISABLED_CACHE = true;
                Ecco ecco = SharedResources.GetEnvData().ecco;
                Assert.Equal("21.50", ecco.temp);
                Assert.Equal("55.25", ecco.hum);
                Assert.Equal("1013.20", ecco.pressure);
                Assert.Equal("NaN", ecco.temp7);
                Assert.Equal("12.14", ecco.dew);
                Assert.True(SharedResources.isEcco2);

                rig.Ecco.Temperature = 20;
                rig.Ecco.Humidity = 100;
                rig.Ecco.Model = "ECCO";
                // At 100 % humidity the dew point equals the temperature. Changing the model to
                // ECCO must clear isEcco2 on the next read, which only happens because the cache
                // is off.
                Assert.Equal("20", SharedResources.GetEccoObj().dew);
                Assert.False(SharedResources.isEcco2);

                int calibrations = rig.Ecco.Calibrations;
                Assert.True(SharedResources.CalibEcco());
                Assert.Equal(calibrations + 1, rig.Ecco.Calibrations);
                Assert.Equal("#SLOK!", SharedResources.SetDrkmSerialEcco(true));
                Assert.Equal(0, rig.Ecco.Ls);
                Assert.Null(SharedResources.GetEye(0));
            }
            finally
            {
                SharedResources.DISABLED_CACHE = false;
                SharedResources.Connected = false;
            }
            Assert.False(SharedResources.Connected);

            // With no Ls value at all, connecting must still succeed.
            rig.Ecco.Ls = null;
            SharedResources.firstReq = true;
            try
            {
                SharedResources.Connected = true;
                Assert.True(SharedResources.Connected);
            }
            finally
            {
                rig.Ecco.Ls = 0;
                SharedResources.Connected = false;
            }
        }

        [Theory]
        [InlineData(56, 0)]
        [InlineData(0, 1)]
        [InlineData(448, 2)]
        public void StatusBitsGiveTheProbeStates(int status, int state)
        {
            rig.Ecco.Status = status;
            SharedResources.Connected = true;
            try
            {
                SharedResources.DISABLED_CACHE = true;
                Ecco ecco = SharedResources.GetEccoObj();
                Assert.Equal(new[] { state, state, state }, new[] { ecco.auto5, ecco.auto6, ecco.auto7 });
            }
            finally
            {
                rig.Ecco.Status = 0;
                SharedResources.DISABLED_CACHE = false;
                SharedResources.Connected = false;
            }
        }

        [Fact]
        public void TraceIsWrittenWhenEnabled()
        {
            Settings.Default.enTrace = true;
            SharedResources.Connected = true;
            SharedResources.Connected = false;
            // Asking for eye data while not connected must write "ws is not connected!" to a trace
            // log in the ASCOM log folder, since tracing is on at that moment.
            SharedResources.GetEye(1);
            Settings.Default.enTrace = false;
            string[] logs = Directory.GetFiles(TraceLogger.LogFolder, "ASCOM.JALLETIX_ObservingConditions.*");
            Assert.Contains(logs, f => File.ReadAllText(f).Contains("ws is not connected!"));
        }
    }
}
