/*
 * Runs the secondary cover-calibrator's setup dialog end to end against the simulated devices.
 * Settings are seeded with the rig's ports and the driver is connected. SetupDialog then blocks in
 * a modal loop, while a WinForms timer on the same thread finds the open frmMaterial form and
 * drives its controls from inside. Any exception is kept and the form closed so SetupDialog
 * returns. The finally block disposes the extra ports and restores the shared port settings.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ASCOM.Giotto;
using Devices;
using MaterialSkin;
using Xunit;
using Settings = ASCOM.Giotto.Properties.Settings;

namespace Tests
{
    /// <summary>
    /// Tests in the "devices" collection share one Rig fixture, so they must leave its settings as
    /// they found them.
    /// </summary>
    [Collection("devices")]
    public class SetupDialogTests
    {
        /// <summary>
        /// Holds the state of the simulated devices; the Alto2 entry is read here to see which
        /// DIMLEDS command reached the device.
        /// </summary>
        private readonly Rig rig;

        public SetupDialogTests(Rig rig)
        {
            this.rig = rig;
        }

        /// <summary>
        /// Searches nested controls too, and Single throws if the name matches zero controls or
        /// several.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        [Fact]
        public void SetupDialogListsPortsAndSavesTheSecondarysSettings()
        {
            Settings.Default.COMport_giotto = Rig.GiottoPort;
            Settings.Default.COMport_giotto2 = Rig.Giotto2Port;
            Settings.Default.COMport_alto2 = Rig.Alto2Port;
            Settings.Default.enGiotto = Settings.Default.enGiotto2 = Settings.Default.enAlto2 = true;
            Settings.Default.enDrkMode = false;
            Settings.Default.enTrace = false;
            var driver = new SecondaryCoverCalibrator();
            driver.Connected = true;
            // A saved one-digit port, listed after two-digit ones with the same prefix, and a port
            // that goes away while the window is open.
            const string ShortPort = "/dev/ttyUSB9";
            var shortPair = new PtyPair(ShortPort, Path.Combine(Path.GetTempPath(), "ttyUSB9-device"));
            var goingPair = new PtyPair("/dev/ttyUSB95", Path.Combine(Path.GetTempPath(), "ttyUSB95-device"));
            Settings.Default.COMport_alto2 = ShortPort;
            Exception failure = null;
            int ticks = 0;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.OfType<frmMaterial>().FirstOrDefault();
                // Waits until the Giotto combo box is filled, or until 100 ticks (about ten
                // seconds at 100 ms) have passed, and then runs the checks anyway.
                if (form == null || (Find<ComboBox>(form, "cbSerialGiotto").Items.Count == 0 && ++ticks < 100))
                    return;
                // Stopped first, so the checks run only once even though they pump messages.
                timer.Stop();
                try
                {
                    var giottoPorts = Find<ComboBox>(form, "cbSerialGiotto");
                    Assert.Contains(giottoPorts.Items.Cast<string>(), i => i.StartsWith(Rig.EccoPort + " "));
                    // The secondary dialog selects the COMport_giotto2 port, not COMport_giotto.
                    Assert.StartsWith(Rig.Giotto2Port + " ", (string)giottoPorts.SelectedItem);
                    Assert.StartsWith(ShortPort + " ", (string)Find<ComboBox>(form, "cbSerialAlto").SelectedItem);
                    Assert.Equal(ShortPort, Settings.Default.COMport_alto2);

                    goingPair.Dispose();
                    // Cleared so the finally block does not dispose this pair a second time.
                    goingPair = null;
                    Find<TabControl>(form, "materialTabControl1").SelectedIndex = 1;
                    // Lets the newly shown tab handle its pending messages before its controls are
                    // used.
                    Application.DoEvents();
                    Find<Button>(form, "btnReloadSerialAlto").PerformClick();
                    // Picking the last entry must be written back into COMport_giotto2, which the
                    // next assert reads.
                    giottoPorts.SelectedIndex = giottoPorts.Items.Count - 1;
                    Assert.StartsWith(Settings.Default.COMport_giotto2 + " ", (string)giottoPorts.SelectedItem);

                    // FindString matches by prefix, because each item holds the port name followed
                    // by a space and more text.
                    giottoPorts.SelectedIndex = giottoPorts.FindString(Rig.EccoPort);
                    Assert.Equal(Rig.EccoPort, Settings.Default.COMport_giotto2);
                    Assert.Equal(Rig.GiottoPort, Settings.Default.COMport_giotto);

                    Find<CheckBox>(form, "swEnaGiotto").Checked = false;
                    Assert.False(giottoPorts.Enabled);
                    // Turning the switch off clears only the secondary flag; enGiotto stays set.
                    Assert.False(Settings.Default.enGiotto2);
                    Assert.True(Settings.Default.enGiotto);
                    Find<CheckBox>(form, "swEnaGiotto").Checked = true;
                    Assert.True(giottoPorts.Enabled);

                    Find<TabControl>(form, "materialTabControl1").SelectedIndex = 2;
                    Application.DoEvents();
                    Find<CheckBox>(form, "swEnaDrkm").Checked = true;
                    Assert.True(Settings.Default.enDrkMode);
                    Assert.Equal(MaterialSkinManager.Themes.DARK, MaterialSkinManager.Instance.Theme);
                    // Dark mode also sends DIMLEDS off to the Alto2 device, and light mode sends
                    // on.
                    Assert.Equal("off", (string)rig.Alto2["DIMLEDS"]);
                    Find<CheckBox>(form, "swEnaDrkm").Checked = false;
                    Assert.Equal(MaterialSkinManager.Themes.LIGHT, MaterialSkinManager.Instance.Theme);
                    Assert.Equal("on", (string)rig.Alto2["DIMLEDS"]);

                    Find<CheckBox>(form, "swEnaLog").Checked = true;
                    Assert.True(Settings.Default.enTrace);
                    Find<CheckBox>(form, "swEnaLog").Checked = false;
                    Find<TabControl>(form, "materialTabControl1").SelectedIndex = 0;
                    Application.DoEvents();

                    // The test expects this click to close the form; the last assert checks that
                    // no frmMaterial is left open.
                    Find<Button>(form, "btnSetSerialGiotto").PerformClick();
                }
                catch (Exception ex)
                {
                    failure = ex;
                    // Closing the form ends the modal loop, so SetupDialog returns instead of
                    // hanging.
                    form.Close();
                }
            };
            timer.Start();
            try
            {
                driver.SetupDialog();
            }
            finally
            {
                timer.Dispose();
                goingPair?.Dispose();
                shortPair.Dispose();
                driver.Connected = false;
                // Restores the shared settings, since other tests in the collection use the same
                // Rig ports.
                Settings.Default.COMport_giotto2 = Rig.Giotto2Port;
                Settings.Default.COMport_alto2 = Rig.Alto2Port;
            }
            Assert.True(failure == null, failure?.ToString());
            Assert.Empty(Application.OpenForms.OfType<frmMaterial>());
        }
    }
}
