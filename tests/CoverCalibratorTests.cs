using System.IO;
using System.Linq;
using System.Windows.Forms;
using ASCOM;
using ASCOM.DeviceInterface;
using ASCOM.Giotto;
using ASCOM.Utilities;
using ASCOM.Utilities.Exceptions;
using Xunit;
using Settings = ASCOM.Giotto.Properties.Settings;

namespace Tests
{
    /// <summary>
    /// Joining the "devices" collection runs these tests one after another with EagleSwitchTests
    /// and ObCoTests and hands each of them the same Rig instance.
    /// </summary>
    [Collection("devices")]
    public class CoverCalibratorTests
    {
        private readonly Rig rig;

        public CoverCalibratorTests(Rig rig)
        {
            this.rig = rig;
            // xUnit builds a new instance for each test, but Settings.Default is shared, so every
            // device is re-enabled and pointed at its Rig port here; a test that disables a device
            // cannot leak that into the next test.
            Enable(true, true, true, true);
            Settings.Default.COMport_giotto = Rig.GiottoPort;
            Settings.Default.COMport_alto = Rig.AltoPort;
            Settings.Default.COMport_giotto2 = Rig.Giotto2Port;
            Settings.Default.COMport_alto2 = Rig.Alto2Port;
        }

        private static void Enable(bool giotto, bool alto, bool giotto2, bool alto2)
        {
            Settings.Default.enGiotto = giotto;
            Settings.Default.enAlto = alto;
            Settings.Default.enGiotto2 = giotto2;
            Settings.Default.enAlto2 = alto2;
        }

        [Fact]
        public void CoverOpensClosesAndHaltsMidway()
        {
            var driver = new CoverCalibrator();
            driver.Connected = true;
            try
            {
                Assert.True(driver.Connected);
                Assert.True(SharedResources.IsConnAlto);
                // Connecting must also have stored the Alto port in the ASCOM profile store, as a
                // tab-separated device type, driver id, key and value line.
                Assert.Contains("CoverCalibrator\tASCOM.Giotto.CoverCalibrator\tCOM Port Alto\t" + Rig.AltoPort, File.ReadAllText(Profile.StoreFile));

                driver.OpenCover();
                Assert.True(Rig.WaitFor(() => driver.CoverState == CoverStatus.Open));
                driver.CloseCover();
                Assert.Equal(CoverStatus.Moving, driver.CoverState);
                Assert.True(Rig.WaitFor(() => driver.CoverState == CoverStatus.Closed));

                driver.OpenCover();
                // Halting straight after OpenCover must leave the motor partway, between 1 and 99.
                // The reading taken 500 ms later must match, which shows the motor really stopped,
                // and the state must then be Unknown rather than Open or Closed.
                driver.HaltCover();
                int position = (int)rig.Alto["MOT1.POSITION"];
                Assert.InRange(position, 1, 99);
                System.Threading.Thread.Sleep(500);
                Assert.Equal(position, (int)rig.Alto["MOT1.POSITION"]);
                Assert.Equal(CoverStatus.Unknown, driver.CoverState);

                driver.Connected = false;
                Assert.False(driver.Connected);
                // Once disconnected the cover reports NotPresent instead of throwing, and
                // reconnecting must leave the driver able to move the cover again.
                Assert.Equal(CoverStatus.NotPresent, driver.CoverState);
                driver.Connected = true;
                Assert.True(driver.Connected);
                driver.CloseCover();
                Assert.True(Rig.WaitFor(() => driver.CoverState == CoverStatus.Closed));
            }
            finally
            {
                driver.Connected = false;
                driver.Dispose();
            }
        }

        [Fact]
        public void CalibratorTurnsOnAtBrightnessAndOff()
        {
            var driver = new CoverCalibrator();
            driver.Connected = true;
            try
            {
                driver.CalibratorOn(50);
                Assert.Equal(CalibratorStatus.Ready, driver.CalibratorState);
                Assert.Equal(50, driver.Brightness);
                // The driver speaks percent while the Giotto register holds the raw value: 50 % is
                // written as 57, the value Perc2val(50) gives in BrightnessScaling.
                Assert.Equal(57, (int)rig.Giotto["BRIGHTNESS"]);
                Assert.Equal(100, driver.MaxBrightness);
                driver.CalibratorOff();
                Assert.Equal(CalibratorStatus.Off, driver.CalibratorState);
                Assert.Equal(0, driver.Brightness);

                // Values outside 0 to MaxBrightness (100) must be rejected with
                // InvalidValueException, and the failed calls must leave the calibrator Off.
                Assert.Throws<InvalidValueException>(() => driver.CalibratorOn(101));
                Assert.Throws<InvalidValueException>(() => driver.CalibratorOn(-1));
                Assert.Equal(CalibratorStatus.Off, driver.CalibratorState);
            }
            finally
            {
                driver.Connected = false;
                driver.Dispose();
            }
        }

        [Fact]
        public void SecondaryDriverUsesOnlyItsOwnDevices()
        {
            // The primary Giotto is zeroed first, so the later check that it still reads 0 proves
            // that the secondary driver never wrote to it.
            rig.Giotto["BRIGHTNESS"] = 0;
            var driver = new SecondaryCoverCalibrator();
            driver.Connected = true;
            try
            {
                Assert.True(driver.Connected);
                // Only the second pair may be opened; the primary Giotto and Alto flags must stay
                // false.
                Assert.True(SharedResources.IsConnSecondaryGiotto && SharedResources.IsConnSecondaryAlto);
                Assert.False(SharedResources.IsConnGiotto || SharedResources.IsConnAlto);
                Assert.Contains("CoverCalibrator\tASCOM.Giotto.SecondaryCoverCalibrator\tCOM Port Giotto\t" + Rig.Giotto2Port, File.ReadAllText(Profile.StoreFile));

                driver.CalibratorOn(30);
                Assert.Equal(30, driver.Brightness);
                // 30 % becomes 34 on the second Giotto, since 30 × 114 / 100 = 34.2 is stored as
                // 34.
                Assert.Equal(34, (int)rig.Giotto2["BRIGHTNESS"]);
                Assert.Equal(0, (int)rig.Giotto["BRIGHTNESS"]);

                int primaryPosition = (int)rig.Alto["MOT1.POSITION"];
                driver.OpenCover();
                Assert.True(Rig.WaitFor(() => driver.CoverState == CoverStatus.Open));
                // The primary Alto's motor position must not change while the secondary cover
                // opens.
                Assert.Equal(primaryPosition, (int)rig.Alto["MOT1.POSITION"]);
                driver.CloseCover();
                Assert.True(Rig.WaitFor(() => driver.CoverState == CoverStatus.Closed));
                // A fresh, unconnected primary driver must still report NotPresent, since the
                // secondary driver's connection must not count as its own.
                Assert.Equal(CoverStatus.NotPresent, new CoverCalibrator().CoverState);
            }
            finally
            {
                driver.CalibratorOff();
                driver.Connected = false;
                driver.Dispose();
            }
        }

        [Fact]
        public void ADeviceThatFailsItsChecksIsWarnedAboutAndReleased()
        {
            rig.Alto["MODNAME"] = "GIOTTO";
            var driver = new CoverCalibrator();
            string warning = null;
            // Connecting shows a modal warning box that would block the test. This WinForms timer
            // ticks on the message loop that the box runs, records the caption of the first open
            // form and closes it, so that Connected = true can return.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault();
                warning = box?.Text;
                box?.Close();
            };
            timer.Start();
            try
            {
                driver.Connected = true;
                Assert.Equal("Warning", warning);
                // The failing Alto is only warned about: the driver still connects with the Giotto
                // alone, and the Alto's serial port must be closed again.
                Assert.True(driver.Connected);
                Assert.True(SharedResources.IsConnGiotto);
                Assert.False(SharedResources.IsConnAlto);
                Assert.False(SharedResources.SerialAlto.IsOpen);
            }
            finally
            {
                timer.Dispose();
                // The module name is put back, because the other tests share this Rig.
                rig.Alto["MODNAME"] = "ALTO";
                driver.Connected = false;
            }
        }

        [Fact]
        public void ConnectWithNoDeviceEnabledThrowsAndClearsBothFlags()
        {
            // Only the secondary devices are enabled, so the primary driver has no device of its
            // own to open.
            Enable(false, false, true, true);
            var driver = new CoverCalibrator();
            Assert.Throws<HelperException>(() => driver.Connected = true);
            // The failed connect must clear both primary flags and leave Connected false.
            Assert.False(SharedResources.IsConnGiotto || SharedResources.IsConnAlto);
            Assert.False(driver.Connected);
        }

        [Fact]
        public void MembersThrowWhileNotConnected()
        {
            var driver = new CoverCalibrator();
            Assert.False(driver.Connected);
            // While not connected, every operation throws an ASCOM not-implemented exception,
            // while the two state properties answer NotPresent instead.
            Assert.Throws<PropertyNotImplementedException>(() => driver.Brightness);
            Assert.Throws<PropertyNotImplementedException>(() => driver.MaxBrightness);
            Assert.Throws<MethodNotImplementedException>(() => driver.CalibratorOn(10));
            Assert.Throws<MethodNotImplementedException>(() => driver.CalibratorOff());
            Assert.Throws<MethodNotImplementedException>(() => driver.OpenCover());
            Assert.Throws<MethodNotImplementedException>(() => driver.CloseCover());
            Assert.Throws<MethodNotImplementedException>(() => driver.HaltCover());
            Assert.Equal(CoverStatus.NotPresent, driver.CoverState);
            Assert.Equal(CalibratorStatus.NotPresent, driver.CalibratorState);
            Assert.Throws<ActionNotImplementedException>(() => driver.Action("x", ""));
            Assert.Throws<MethodNotImplementedException>(() => driver.CommandString("x", true));
            Assert.Empty(driver.SupportedActions);
            Assert.Equal("1.4", driver.DriverVersion);
        }

        [Fact]
        public void FirmwareVersionCheck()
        {
            // The Alto minimum lies above 1.3.7 and at or below 1.3.8. "2" passes and "1.3" fails
            // the Giotto minimum, so version strings with fewer parts must be accepted too.
            Assert.False(SharedResources.IsSwOld("1.3.8", SharedResources.MIN_VER_ALTO));
            Assert.True(SharedResources.IsSwOld("1.3.7", SharedResources.MIN_VER_ALTO));
            Assert.True(SharedResources.IsSwOld("1.3", SharedResources.MIN_VER_GIOTTO));
            Assert.False(SharedResources.IsSwOld("2", SharedResources.MIN_VER_GIOTTO));
        }

        [Fact]
        public void BrightnessScaling()
        {
            // Raw values run from 0 to 114 and percent from 0 to 100. 57 gives 50 and 114 gives
            // 100, raw values above 114 are capped at 100, and percent beyond 0 to 100 is clamped
            // to 0 or 114 raw.
            Assert.Equal(0, SharedResources.Val2perc(0));
            Assert.Equal(1, SharedResources.Val2perc(1));
            Assert.Equal(50, SharedResources.Val2perc(57));
            Assert.Equal(100, SharedResources.Val2perc(114));
            Assert.Equal(100, SharedResources.Val2perc(200));
            Assert.Equal(57, SharedResources.Perc2val(50));
            Assert.Equal(114, SharedResources.Perc2val(150));
            Assert.Equal(0, SharedResources.Perc2val(-5));
        }

        [Fact]
        public void DarkModeIsInvertedOnTheWireAndCombinedOverTwoDevices()
        {
            var driver = new CoverCalibrator();
            driver.Connected = true;
            try
            {
                SharedResources.SetDarkMode(true, false);
                // Dark mode is written inverted: turning it on sets DIMLEDS to "off" on both
                // devices.
                Assert.Equal("off", (string)rig.Giotto["DIMLEDS"]);
                Assert.Equal("off", (string)rig.Alto["DIMLEDS"]);
                Assert.True(SharedResources.GetDarkMode(false));

                rig.Alto["DIMLEDS"] = "on";
                // Dark mode counts as on only while every enabled device reports "off". One Alto
                // reporting "on" makes it false, and disabling the Alto makes it true again.
                Assert.False(SharedResources.GetDarkMode(false));
                Enable(true, false, true, true);
                Assert.True(SharedResources.GetDarkMode(false));

                SharedResources.SetDarkMode(false, false);
                Assert.Equal("on", (string)rig.Giotto["DIMLEDS"]);
                Assert.False(SharedResources.GetDarkMode(false));
            }
            finally
            {
                // Alto is re-enabled before disconnecting, so the disconnect releases both devices
                // and later tests start with all four enabled.
                Enable(true, true, true, true);
                driver.Connected = false;
            }
        }
    }
}
