using System;
using System.Globalization;
using System.Threading;
using ASCOM.EagleSwitch;
using Devices;
using Xunit;
using Settings = ASCOM.EagleSwitch.Properties.Settings;

namespace Tests
{
    [Collection("devices")]
    public class EagleSwitchTests : IDisposable
    {
        private readonly WebService service;

        public EagleSwitchTests()
        {
            // These settings are static and shared, so every test sets them again; the custom URL
            // sends all requests to the local service.
            Settings.Default.useCustomWs = true;
            Settings.Default.customEagleUrl = "http://localhost:" + Rig.WebPort;
            Settings.Default.RCA5Volts = "7.5";
            service = new WebService(Rig.WebPort);
        }

        public void Dispose() => service.Dispose();

        /// <summary>Waits out the 200 ms cache, so that the next read asks the service.</summary>
        private static void PastCache() => Thread.Sleep(SharedResources.cacheExpMs + 50);

        [Fact]
        public void ConnectedFollowsTheService()
        {
            SharedResources.Connected = true;
            Assert.True(SharedResources.Connected);
            SharedResources.Connected = false;
            Assert.False(SharedResources.Connected);
            SharedResources.Connected = false;
            SharedResources.Connected = true;
            Assert.True(SharedResources.Connected);
            SharedResources.Connected = false;

            // With the service stopped, a connect attempt must report false, and the connection
            // count must end at 0 rather than stay raised by the failed attempt.
            service.Dispose();
            SharedResources.Connected = true;
            Assert.False(SharedResources.Connected);
            SharedResources.Connected = false;
            Assert.Equal(0, SharedResources.Connections);
        }

        [Fact]
        public void SwitchStatusIsSetAndReadForEachGroup()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Italian formatting uses a comma as the decimal separator. Running the writes under
            // it checks that the 7.5 setting and the voltages sent still come out as 7.5 and 12.0.
            CultureInfo.CurrentCulture = new CultureInfo("it-IT");
            try
            {
                // One outlet from each group is switched: 0 is a 12v outlet, 4 an RCA outlet and 8
                // a USB outlet (see the descriptions test). The 12v and RCA outlets get a voltage,
                // while the USB outlet only gets status 1.
                foreach (int idx in new[] { 0, 4, 8 })
                {
                    SharedResources.Set_SwitchStatus(idx, true);
                    PastCache();
                    Assert.True(SharedResources.Get_SwitchStatus(idx));
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            Assert.Equal(12.0, service.Outlets[0].voltage);
            Assert.Equal(7.5, service.Outlets[4].voltage);
            Assert.Equal(1, service.Outlets[8].status);

            SharedResources.Set_SwitchStatus(4, false);
            // Right after the write, the read still comes from the cache and shows the old true.
            // Only after the cache expires does it show false, with the RCA voltage at 0.
            Assert.True(SharedResources.Get_SwitchStatus(4));
            PastCache();
            Assert.False(SharedResources.Get_SwitchStatus(4));
            Assert.Equal(0, service.Outlets[4].voltage);
        }

        [Fact]
        public void LabelsLandOnTheirOutlets()
        {
            SharedResources.Set_SwitchLabel(2, "Dew heater");
            SharedResources.Set_SwitchLabel(9, "Camera & guider");
            PastCache();
            Assert.Equal("Dew heater", SharedResources.Get_SwitchLabel(2));
            Assert.Equal("Camera & guider", SharedResources.Get_SwitchLabel(9));
            // Outlet 3 keeps its default label, so each label lands only on its own outlet.
            Assert.Equal("Out4", service.Outlets[3].label);
        }

        [Fact]
        public void DescriptionsAreSetOnAllOutlets()
        {
            Assert.NotNull(SharedResources.GetEagleData());
            SharedResources.Set_SwitchDescr_ALL();
            Assert.Equal("12v", SharedResources.EagleCache.EagleOutlets[3].type);
            Assert.Equal("RCA", SharedResources.EagleCache.EagleOutlets[4].type);
            Assert.Equal("USB", SharedResources.EagleCache.EagleOutlets[10].type);
            // Index 11 has no description and gives an empty string.
            Assert.Equal("", SharedResources.Get_SwitchDescr(11));
        }

        [Fact]
        public void DevicesAreCountedOneByOne()
        {
            // Connections are counted per id: two connects need two disconnects, and other ids are
            // unaffected.
            SharedResources.Connect("switch1");
            SharedResources.Connect("switch1");
            SharedResources.Disconnect("switch1");
            Assert.True(SharedResources.IsConnected("switch1"));
            Assert.False(SharedResources.IsConnected("switch2"));
            SharedResources.Disconnect("switch1");
            Assert.False(SharedResources.IsConnected("switch1"));
        }

        [Fact]
        public void CleanDataConvertsFahrenheitAndMarksMissingReadings()
        {
            // 68 °F comes back as 20 °C, and the isF flag records that the input was in
            // Fahrenheit.
            Assert.Equal("20", SharedResources.CleanData("68°F"));
            Assert.True(SharedResources.isF);
            foreach (string missing in new[] { "N.A.", "--", "---", "" })
                Assert.Equal(SharedResources.NO_VALID_DATA, SharedResources.CleanData(missing));
            Assert.Equal("21.5", SharedResources.CleanData("21.5"));
        }
    }
}
