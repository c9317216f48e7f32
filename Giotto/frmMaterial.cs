/*
 * Shows the serial port choice and the enable switch for each of two devices, Giotto and Alto, and
 * writes every change to the application settings straight away, under the plain keys or the "2"
 * keys depending on IS_SEC. The constructor builds the controls, subscribes to settings changes,
 * registers the form with the MaterialSkin manager and applies the theme. When the form is first
 * shown, the switches and the enabled state of each group come from the settings, and then both
 * combo boxes are filled from COMPortInfo.GetCOMPortsInfo and preselected. The dark mode switch is
 * data-bound to the settings, so flipping it reaches Default_PropertyChanged, which re-themes the
 * form. Closing saves the settings and unsubscribes.
 */
using MaterialSkin;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ASCOM.Giotto
{
    public partial class frmMaterial : MaterialSkin.Controls.MaterialForm
    {
        //material skin
        private readonly MaterialSkin.MaterialSkinManager materialSkinManager;

        // vars
        private List<COMPortInfo> comPorts;
        /// <summary>
        /// Set only at the end of the constructor, so the selection handlers ignore only events
        /// raised while the form is being built. Every selection change after that, including those
        /// made while the lists are filled, is written to the settings.
        /// </summary>
        private bool initDone;
        /// <summary>
        /// Chooses which set of settings keys the form reads and writes: the "2" keys when true,
        /// the plain keys otherwise.
        /// </summary>
        public bool IS_SEC;

        /// <summary>
        /// Runs on every settings change, including the ones this form makes, and saves each time.
        /// For enDrkMode it converts the current theme to a bool and compares it with the setting,
        /// so the form is re-themed only when the two differ.
        /// </summary>
        private void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Giotto.Properties.Settings.Default.Save();
            if (e.PropertyName == "enDrkMode")
            {
                if (Convert.ToBoolean(materialSkinManager.Theme) != Giotto.Properties.Settings.Default.enDrkMode)
                    UpdateWindowStyle(true);
            }
        }

        // theme
        private readonly Color LightTheme = Color.FromArgb(50, 50, 50);
        private readonly Color DarkTheme = Color.FromArgb(33, 33, 33);
        private readonly Color Red = Color.FromArgb(198, 40, 40);
        private readonly Color LightRed = Color.FromArgb(235, 80, 80);
        private readonly Color Orange = Color.FromArgb(255, 109, 0);
        private readonly Color Green = Color.FromArgb(25, 135, 84);

        // ui timer
        private Timer UiTimer = new Timer();

        /// <summary>
        /// The order matters: the controls must exist before the theme is applied, and
        /// materialSkinManager must be assigned before UpdateWindowStyle uses it. initDone is set
        /// last.
        /// </summary>
        public frmMaterial(bool isSec)
        {
            IS_SEC = isSec;

            InitializeComponent();

            Giotto.Properties.Settings.Default.PropertyChanged += Default_PropertyChanged;
            // Initialize MaterialSkinManager
            materialSkinManager = MaterialSkinManager.Instance;
            materialSkinManager.EnforceBackcolorOnAllComponents = true;
            materialSkinManager.AddFormToManage(this);

            UpdateWindowStyle();

            initDone = true;
        }

        /// <summary>
        /// Reads enDrkMode, passes it on to SharedResources with IS_SEC, and then picks one of two
        /// colour schemes. The two schemes differ only in the second colour, DarkTheme or
        /// LightTheme, and in the Theme value. Invalidate then repaints the form with the new
        /// colours.
        /// </summary>
        private void UpdateWindowStyle(bool useProp = false)
        {
            bool darkModeEnabled = Giotto.Properties.Settings.Default.enDrkMode;

            SharedResources.SetDarkMode(darkModeEnabled, IS_SEC);

            SharedResources.tl.LogMessage("DEBUG/UpdateWindowStyle/", "updating theme to " + ((darkModeEnabled) ? "dark" : "ligth") + " mode");

            if (darkModeEnabled)
            {
                materialSkinManager.ColorScheme = new ColorScheme(Red,
                       DarkTheme,
                       LightRed,
                       Orange,
                       TextShade.WHITE);
                materialSkinManager.Theme = MaterialSkinManager.Themes.DARK;

            }
            else
            {
                materialSkinManager.ColorScheme = new ColorScheme(Red,
                       LightTheme,
                       LightRed,
                       Orange,
                       TextShade.WHITE);
                materialSkinManager.Theme = MaterialSkinManager.Themes.LIGHT;
            }

            Invalidate();
        }

        private void UpdateSerialItems_Alto() { UpdateSerialItems(true); }
        private void UpdateSerialItems_Giotto() { UpdateSerialItems(false); }
        /// <summary>
        /// The port name that a combo box item, "name \u0096 description", starts with.
        /// </summary>
        private static string PortName(object item) { return ((string)item).Split(new[] { " \u0096 " }, StringSplitOptions.None)[0]; }
        /// <summary>
        /// Fills one combo box from a fresh port list. Both combo boxes share comPorts, so the
        /// selection handlers take the port name from the selected item itself, which starts with
        /// it.
        /// </summary>
        private void UpdateSerialItems(bool isAlto)
        {
            string selected;
            MaterialSkin.Controls.MaterialComboBox cb;

            if (isAlto)
            {
                cb = this.cbSerialAlto;
                selected = IS_SEC
                    ? Giotto.Properties.Settings.Default.COMport_alto2
                    : Giotto.Properties.Settings.Default.COMport_alto;
            }
            else
            {
                cb = this.cbSerialGiotto;
                selected = IS_SEC
                    ? Giotto.Properties.Settings.Default.COMport_giotto2
                    : Giotto.Properties.Settings.Default.COMport_giotto;
            }


            // clear previous items
            if (comPorts != null && comPorts.Count > 0)
            {
                comPorts.Clear();
            }

            // find new ones
            comPorts = COMPortInfo.GetCOMPortsInfo();

            // The items are cleared before they are added again, so pressing reload does not list
            // the same ports twice.
            if (cb.Items.Count > 0)
            {
                cb.Items.Clear();
            }

            // add new ones
            foreach (COMPortInfo comPort in comPorts)
            {
                // PortName relies on this item format: the port name, then the separator, then the
                // description.
                cb.Items.Add($"{comPort.Name} \u0096 {comPort.Description}");
            }

            // Returns the first item that starts with the saved name and the space after it, so a
            // saved "COM1" finds "COM1 ..." and not "COM10 ...".
            int index = cb.FindString(selected + " ");

            // If the saved name is missing from the list, the first port is selected instead.
            // Because this also fires the selection handler, that port is saved in place of the
            // old one. For example, with "COM3" saved and only COM1 and COM4 present, COM1 becomes
            // the saved port. When no ports are found, nothing is selected and the settings stay
            // unchanged.
            if (index == -1)
            {
                // preselected not found, fallback
                if (cb.Items.Count > 0)
                {
                    cb.SelectedIndex = 0;
                }
            }
            else
            {
                cb.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Turns the combo box and both buttons of one device on or off together.
        /// </summary>
        private void UpdateSerialUI_Giotto(bool isEna)
        {
            this.cbSerialGiotto.Enabled = isEna;
            this.btnReloadSerialGiotto.Enabled = isEna;
            this.btnSetSerialGiotto.Enabled = isEna;
        }

        private void UpdateSerialUI_Alto(bool isEna)
        {
            this.cbSerialAlto.Enabled = isEna;
            this.btnReloadSerialAlto.Enabled = isEna;
            this.btnSetSerialAlto.Enabled = isEna;
        }

        /// <summary>
        /// A minimized form is restored. Otherwise the form is made topmost for a moment to bring
        /// it to the front, and then released so it does not stay above other windows.
        /// </summary>
        private void frmMaterial_Load(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
                this.WindowState = FormWindowState.Normal;
            else
            {
                this.TopMost = true;
                this.Focus();
                this.BringToFront();
                this.TopMost = false;
            }
        }
        /// <summary>
        /// The switches are set first; when a value differs from the designer's default of true,
        /// this fires CheckedChanged, which saves it again. The groups are then enabled or disabled
        /// explicitly, because no event fires when the value already matches. Only then are the
        /// lists filled.
        /// </summary>
        private void frmMaterial_Loaded(object sender, EventArgs e)
        {
            SharedResources.tl.LogMessage("DEBUG/frmMaterial/", "form finished loading, now check connections");

            bool enableGiotto = IS_SEC ? Giotto.Properties.Settings.Default.enGiotto2 : Giotto.Properties.Settings.Default.enGiotto;
            bool enableAlto = IS_SEC ? Giotto.Properties.Settings.Default.enAlto2 : Giotto.Properties.Settings.Default.enAlto;

            this.swEnaGiotto.Checked = enableGiotto;
            this.swEnaAlto.Checked = enableAlto;

            UpdateSerialUI_Giotto(enableGiotto);
            UpdateSerialUI_Alto(enableAlto);

            UpdateSerialItems_Giotto();
            UpdateSerialItems_Alto();
        }

        private void materialTabControl1_ChangedIdx(object sender, EventArgs e)
        {
            switch (materialTabControl1.SelectedIndex)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    break;
            }
        }

        /// <summary>
        /// The settings object outlives this form, so it is saved here before the handler is
        /// removed.
        /// </summary>
        private void frmMaterial_Closing(object sender, EventArgs e)
        {
            Giotto.Properties.Settings.Default.Save();
            // The settings outlive this form: stop listening to them.
            Giotto.Properties.Settings.Default.PropertyChanged -= Default_PropertyChanged;

            SharedResources.tl.LogMessage("DEBUG/InitTimer/", "closing ui tasks");
            UiTimer.Stop();
            UiTimer.Dispose();
        }

        // button events
        private void btnReloadSerial_Click(object sender, EventArgs e)
        {
            UpdateSerialItems_Giotto();
        }

        private void btnReloadSerialAlto_Click(object sender, EventArgs e)
        {
            UpdateSerialItems_Alto();
        }

        /// <summary>
        /// Saves nothing itself, since the selection handler has already stored the port. The form
        /// closes only when the stored port setting is not null; otherwise a prompt names the
        /// device and instance.
        /// </summary>
        private void btnSetSerial_Click(object sender, EventArgs e)
        {
            var savedPort = IS_SEC ? Giotto.Properties.Settings.Default.COMport_giotto2 : Giotto.Properties.Settings.Default.COMport_giotto;

            if (savedPort != null)
            {
                Close();
            }
            else
            {
                MessageBox.Show("Select a COM for Giotto" + (IS_SEC ? "2" : "1"));
            }
        }

        /// <summary>
        /// Behaves the same way as the Giotto set button, but checks the Alto port setting.
        /// </summary>
        private void btnSetSerialAlto_Click(object sender, EventArgs e)
        {
            var savedPort = IS_SEC ? Giotto.Properties.Settings.Default.COMport_alto2 : Giotto.Properties.Settings.Default.COMport_alto;

            if (savedPort != null)
            {
                Close();
            }
            else
            {
                MessageBox.Show("Select a COM for Alto" + (IS_SEC ? "2" : "1"));
            }
        }

        /// <summary>
        /// Stores the port name taken from the selected item under the Giotto key for this instance
        /// and saves at once.
        /// </summary>
        private void cbSerialGiotto_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initDone)
                return;

            // Read from the item, since comPorts may hold the other combo box's list.
            var newPort = PortName(cbSerialGiotto.SelectedItem);

            SharedResources.tl.LogMessage("DEBUG/selectedCom_giotto" + (IS_SEC ? "2" : "1"), newPort ?? "");

            if (!IS_SEC)
            {
                Giotto.Properties.Settings.Default.COMport_giotto = newPort;
            }
            else
            {
                Giotto.Properties.Settings.Default.COMport_giotto2 = newPort;
            }

            Giotto.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Works like the Giotto handler, but stores the port under the Alto key for this instance.
        /// </summary>
        private void cbSerialAlto_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initDone)
                return;

            var newPort = PortName(cbSerialAlto.SelectedItem);

            SharedResources.tl.LogMessage("DEBUG/selectedCom_Alto" + (IS_SEC ? "2" : "1"), "New com" + newPort);

            if (!IS_SEC)
            {
                Giotto.Properties.Settings.Default.COMport_alto = newPort;
            }
            else
            {
                Giotto.Properties.Settings.Default.COMport_alto2 = newPort;
            }

            Giotto.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Keeps the enabled state of the port controls in step with the switch and stores the flag
        /// for this instance. It also runs when the Shown handler changes the switch.
        /// </summary>
        private void swEnaGiotto_CheckedChanged(object sender, EventArgs e)
        {
            bool isEnabled = swEnaGiotto.Checked;

            UpdateSerialUI_Giotto(isEnabled);

            if (!IS_SEC)
            {
                Giotto.Properties.Settings.Default.enGiotto = isEnabled;
            }
            else
            {
                Giotto.Properties.Settings.Default.enGiotto2 = isEnabled;
            }

            Giotto.Properties.Settings.Default.Save();
        }

        private void swEnaAlto_CheckedChanged(object sender, EventArgs e)
        {
            bool isEnabled = swEnaAlto.Checked;

            UpdateSerialUI_Alto(isEnabled);

            if (!IS_SEC)
            {
                Giotto.Properties.Settings.Default.enAlto = isEnabled;
            }
            else
            {
                Giotto.Properties.Settings.Default.enAlto2 = isEnabled;
            }

            Giotto.Properties.Settings.Default.Save();
        }

    }
}
