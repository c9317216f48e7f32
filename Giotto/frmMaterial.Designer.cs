namespace ASCOM.Giotto
{
    partial class frmMaterial
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMaterial));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.materialTabControl1 = new MaterialSkin.Controls.MaterialTabControl();
            this.tabSerialGiotto = new System.Windows.Forms.TabPage();
            this.materialCard1 = new MaterialSkin.Controls.MaterialCard();
            this.swEnaGiotto = new MaterialSkin.Controls.MaterialSwitch();
            this.materialCard9 = new MaterialSkin.Controls.MaterialCard();
            this.btnSetSerialGiotto = new MaterialSkin.Controls.MaterialButton();
            this.btnReloadSerialGiotto = new MaterialSkin.Controls.MaterialButton();
            this.cbSerialGiotto = new MaterialSkin.Controls.MaterialComboBox();
            this.tabSerialAlto = new System.Windows.Forms.TabPage();
            this.materialCard3 = new MaterialSkin.Controls.MaterialCard();
            this.swEnaAlto = new MaterialSkin.Controls.MaterialSwitch();
            this.materialCard2 = new MaterialSkin.Controls.MaterialCard();
            this.btnSetSerialAlto = new MaterialSkin.Controls.MaterialButton();
            this.btnReloadSerialAlto = new MaterialSkin.Controls.MaterialButton();
            this.cbSerialAlto = new MaterialSkin.Controls.MaterialComboBox();
            this.tabAdvSettings = new System.Windows.Forms.TabPage();
            this.materialCard10 = new MaterialSkin.Controls.MaterialCard();
            this.swEnaDrkm = new MaterialSkin.Controls.MaterialSwitch();
            this.swEnaLog = new MaterialSkin.Controls.MaterialSwitch();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.materialTabControl1.SuspendLayout();
            this.tabSerialGiotto.SuspendLayout();
            this.materialCard1.SuspendLayout();
            this.materialCard9.SuspendLayout();
            this.tabSerialAlto.SuspendLayout();
            this.materialCard3.SuspendLayout();
            this.materialCard2.SuspendLayout();
            this.tabAdvSettings.SuspendLayout();
            this.materialCard10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "settings_FILL1_wght400_GRAD0_opsz48.png");
            this.imageList1.Images.SetKeyName(1, "Flat Field Generator.png");
            this.imageList1.Images.SetKeyName(2, "motor cap.png");
            // 
            // materialTabControl1
            // 
            this.materialTabControl1.Controls.Add(this.tabSerialGiotto);
            this.materialTabControl1.Controls.Add(this.tabSerialAlto);
            this.materialTabControl1.Controls.Add(this.tabAdvSettings);
            this.materialTabControl1.Depth = 0;
            this.materialTabControl1.ImageList = this.imageList1;
            this.materialTabControl1.Location = new System.Drawing.Point(2, 64);
            this.materialTabControl1.Margin = new System.Windows.Forms.Padding(0);
            this.materialTabControl1.MouseState = MaterialSkin.MouseState.HOVER;
            this.materialTabControl1.Multiline = true;
            this.materialTabControl1.Name = "materialTabControl1";
            this.materialTabControl1.SelectedIndex = 0;
            this.materialTabControl1.Size = new System.Drawing.Size(665, 240);
            this.materialTabControl1.TabIndex = 0;
            this.materialTabControl1.SelectedIndexChanged += new System.EventHandler(this.materialTabControl1_ChangedIdx);
            // 
            // tabSerialGiotto
            // 
            this.tabSerialGiotto.BackColor = System.Drawing.Color.White;
            this.tabSerialGiotto.Controls.Add(this.materialCard1);
            this.tabSerialGiotto.Controls.Add(this.materialCard9);
            this.tabSerialGiotto.ImageKey = "Flat Field Generator.png";
            this.tabSerialGiotto.Location = new System.Drawing.Point(4, 43);
            this.tabSerialGiotto.Name = "tabSerialGiotto";
            this.tabSerialGiotto.Padding = new System.Windows.Forms.Padding(3);
            this.tabSerialGiotto.Size = new System.Drawing.Size(657, 193);
            this.tabSerialGiotto.TabIndex = 0;
            this.tabSerialGiotto.Text = "Giotto";
            // 
            // materialCard1
            // 
            this.materialCard1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.materialCard1.Controls.Add(this.swEnaGiotto);
            this.materialCard1.Depth = 0;
            this.materialCard1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.materialCard1.Location = new System.Drawing.Point(85, 14);
            this.materialCard1.Margin = new System.Windows.Forms.Padding(14);
            this.materialCard1.MouseState = MaterialSkin.MouseState.HOVER;
            this.materialCard1.Name = "materialCard1";
            this.materialCard1.Padding = new System.Windows.Forms.Padding(14);
            this.materialCard1.Size = new System.Drawing.Size(209, 64);
            this.materialCard1.TabIndex = 24;
            // 
            // swEnaGiotto
            // 
            this.swEnaGiotto.AutoSize = true;
            this.swEnaGiotto.Checked = true;
            this.swEnaGiotto.CheckState = System.Windows.Forms.CheckState.Checked;
            this.swEnaGiotto.Depth = 0;
            this.swEnaGiotto.Location = new System.Drawing.Point(14, 14);
            this.swEnaGiotto.Margin = new System.Windows.Forms.Padding(0);
            this.swEnaGiotto.MouseLocation = new System.Drawing.Point(-1, -1);
            this.swEnaGiotto.MouseState = MaterialSkin.MouseState.HOVER;
            this.swEnaGiotto.Name = "swEnaGiotto";
            this.swEnaGiotto.Ripple = true;
            this.swEnaGiotto.Size = new System.Drawing.Size(167, 37);
            this.swEnaGiotto.TabIndex = 23;
            this.swEnaGiotto.Text = "Enable GIOTTO";
            this.swEnaGiotto.UseVisualStyleBackColor = true;
            this.swEnaGiotto.CheckedChanged += new System.EventHandler(this.swEnaGiotto_CheckedChanged);
            // 
            // materialCard9
            // 
            this.materialCard9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.materialCard9.Controls.Add(this.btnSetSerialGiotto);
            this.materialCard9.Controls.Add(this.btnReloadSerialGiotto);
            this.materialCard9.Controls.Add(this.cbSerialGiotto);
            this.materialCard9.Depth = 0;
            this.materialCard9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.materialCard9.Location = new System.Drawing.Point(85, 106);
            this.materialCard9.Margin = new System.Windows.Forms.Padding(14);
            this.materialCard9.MouseState = MaterialSkin.MouseState.HOVER;
            this.materialCard9.Name = "materialCard9";
            this.materialCard9.Padding = new System.Windows.Forms.Padding(14);
            this.materialCard9.Size = new System.Drawing.Size(564, 83);
            this.materialCard9.TabIndex = 22;
            // 
            // btnSetSerialGiotto
            // 
            this.btnSetSerialGiotto.AutoSize = false;
            this.btnSetSerialGiotto.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSetSerialGiotto.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSetSerialGiotto.Density = MaterialSkin.Controls.MaterialButton.MaterialButtonDensity.Default;
            this.btnSetSerialGiotto.Depth = 0;
            this.btnSetSerialGiotto.HighEmphasis = true;
            this.btnSetSerialGiotto.Icon = null;
            this.btnSetSerialGiotto.Location = new System.Drawing.Point(485, 23);
            this.btnSetSerialGiotto.Margin = new System.Windows.Forms.Padding(10);
            this.btnSetSerialGiotto.MouseState = MaterialSkin.MouseState.HOVER;
            this.btnSetSerialGiotto.Name = "btnSetSerialGiotto";
            this.btnSetSerialGiotto.NoAccentTextColor = System.Drawing.Color.Empty;
            this.btnSetSerialGiotto.Size = new System.Drawing.Size(59, 36);
            this.btnSetSerialGiotto.TabIndex = 4;
            this.btnSetSerialGiotto.Text = "set";
            this.btnSetSerialGiotto.TxtAlign = NativeTextRenderer.TextAlignFlags.Center;
            this.btnSetSerialGiotto.Type = MaterialSkin.Controls.MaterialButton.MaterialButtonType.Contained;
            this.btnSetSerialGiotto.UseAccentColor = false;
            this.btnSetSerialGiotto.UseVisualStyleBackColor = true;
            this.btnSetSerialGiotto.Click += new System.EventHandler(this.btnSetSerial_Click);
            // 
            // btnReloadSerialGiotto
            // 
            this.btnReloadSerialGiotto.AutoSize = false;
            this.btnReloadSerialGiotto.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnReloadSerialGiotto.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnReloadSerialGiotto.Density = MaterialSkin.Controls.MaterialButton.MaterialButtonDensity.Default;
            this.btnReloadSerialGiotto.Depth = 0;
            this.btnReloadSerialGiotto.HighEmphasis = true;
            this.btnReloadSerialGiotto.Icon = global::ASCOM.Giotto.Properties.Resources.baseline_refresh_black_36dp;
            this.btnReloadSerialGiotto.Location = new System.Drawing.Point(423, 23);
            this.btnReloadSerialGiotto.Margin = new System.Windows.Forms.Padding(10);
            this.btnReloadSerialGiotto.MouseState = MaterialSkin.MouseState.HOVER;
            this.btnReloadSerialGiotto.Name = "btnReloadSerialGiotto";
            this.btnReloadSerialGiotto.NoAccentTextColor = System.Drawing.Color.Empty;
            this.btnReloadSerialGiotto.Size = new System.Drawing.Size(42, 36);
            this.btnReloadSerialGiotto.TabIndex = 3;
            this.btnReloadSerialGiotto.TxtAlign = NativeTextRenderer.TextAlignFlags.Center;
            this.btnReloadSerialGiotto.Type = MaterialSkin.Controls.MaterialButton.MaterialButtonType.Contained;
            this.btnReloadSerialGiotto.UseAccentColor = false;
            this.btnReloadSerialGiotto.UseVisualStyleBackColor = true;
            this.btnReloadSerialGiotto.Click += new System.EventHandler(this.btnReloadSerial_Click);
            // 
            // cbSerialGiotto
            // 
            this.cbSerialGiotto.AutoResize = false;
            this.cbSerialGiotto.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbSerialGiotto.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cbSerialGiotto.Depth = 0;
            this.cbSerialGiotto.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbSerialGiotto.DropDownHeight = 174;
            this.cbSerialGiotto.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSerialGiotto.DropDownWidth = 121;
            this.cbSerialGiotto.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.cbSerialGiotto.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.cbSerialGiotto.FormattingEnabled = true;
            this.cbSerialGiotto.Hint = "Serial Ports Avaiable";
            this.cbSerialGiotto.IntegralHeight = false;
            this.cbSerialGiotto.ItemHeight = 43;
            this.cbSerialGiotto.Location = new System.Drawing.Point(17, 17);
            this.cbSerialGiotto.MaxDropDownItems = 4;
            this.cbSerialGiotto.MouseState = MaterialSkin.MouseState.OUT;
            this.cbSerialGiotto.Name = "cbSerialGiotto";
            this.cbSerialGiotto.Size = new System.Drawing.Size(393, 49);
            this.cbSerialGiotto.StartIndex = 0;
            this.cbSerialGiotto.TabIndex = 0;
            this.cbSerialGiotto.SelectedIndexChanged += new System.EventHandler(this.cbSerialGiotto_SelectedIndexChanged);
            // 
            // tabSerialAlto
            // 
            this.tabSerialAlto.BackColor = System.Drawing.Color.White;
            this.tabSerialAlto.Controls.Add(this.materialCard3);
            this.tabSerialAlto.Controls.Add(this.materialCard2);
            this.tabSerialAlto.ImageKey = "motor cap.png";
            this.tabSerialAlto.Location = new System.Drawing.Point(4, 43);
            this.tabSerialAlto.Name = "tabSerialAlto";
            this.tabSerialAlto.Size = new System.Drawing.Size(657, 193);
            this.tabSerialAlto.TabIndex = 3;
            this.tabSerialAlto.Text = "Alto";
            // 
            // materialCard3
            // 
            this.materialCard3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.materialCard3.Controls.Add(this.swEnaAlto);
            this.materialCard3.Depth = 0;
            this.materialCard3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.materialCard3.Location = new System.Drawing.Point(85, 14);
            this.materialCard3.Margin = new System.Windows.Forms.Padding(14);
            this.materialCard3.MouseState = MaterialSkin.MouseState.HOVER;
            this.materialCard3.Name = "materialCard3";
            this.materialCard3.Padding = new System.Windows.Forms.Padding(14);
            this.materialCard3.Size = new System.Drawing.Size(209, 64);
            this.materialCard3.TabIndex = 25;
            // 
            // swEnaAlto
            // 
            this.swEnaAlto.AutoSize = true;
            this.swEnaAlto.Checked = true;
            this.swEnaAlto.CheckState = System.Windows.Forms.CheckState.Checked;
            this.swEnaAlto.Depth = 0;
            this.swEnaAlto.Location = new System.Drawing.Point(14, 14);
            this.swEnaAlto.Margin = new System.Windows.Forms.Padding(0);
            this.swEnaAlto.MouseLocation = new System.Drawing.Point(-1, -1);
            this.swEnaAlto.MouseState = MaterialSkin.MouseState.HOVER;
            this.swEnaAlto.Name = "swEnaAlto";
            this.swEnaAlto.Ripple = true;
            this.swEnaAlto.Size = new System.Drawing.Size(150, 37);
            this.swEnaAlto.TabIndex = 24;
            this.swEnaAlto.Text = "Enable ALTO";
            this.swEnaAlto.UseVisualStyleBackColor = true;
            this.swEnaAlto.CheckedChanged += new System.EventHandler(this.swEnaAlto_CheckedChanged);
            // 
            // materialCard2
            // 
            this.materialCard2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.materialCard2.Controls.Add(this.btnSetSerialAlto);
            this.materialCard2.Controls.Add(this.btnReloadSerialAlto);
            this.materialCard2.Controls.Add(this.cbSerialAlto);
            this.materialCard2.Depth = 0;
            this.materialCard2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.materialCard2.Location = new System.Drawing.Point(85, 106);
            this.materialCard2.Margin = new System.Windows.Forms.Padding(14);
            this.materialCard2.MouseState = MaterialSkin.MouseState.HOVER;
            this.materialCard2.Name = "materialCard2";
            this.materialCard2.Padding = new System.Windows.Forms.Padding(14);
            this.materialCard2.Size = new System.Drawing.Size(564, 83);
            this.materialCard2.TabIndex = 23;
            // 
            // btnSetSerialAlto
            // 
            this.btnSetSerialAlto.AutoSize = false;
            this.btnSetSerialAlto.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSetSerialAlto.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSetSerialAlto.Density = MaterialSkin.Controls.MaterialButton.MaterialButtonDensity.Default;
            this.btnSetSerialAlto.Depth = 0;
            this.btnSetSerialAlto.HighEmphasis = true;
            this.btnSetSerialAlto.Icon = null;
            this.btnSetSerialAlto.Location = new System.Drawing.Point(485, 23);
            this.btnSetSerialAlto.Margin = new System.Windows.Forms.Padding(10);
            this.btnSetSerialAlto.MouseState = MaterialSkin.MouseState.HOVER;
            this.btnSetSerialAlto.Name = "btnSetSerialAlto";
            this.btnSetSerialAlto.NoAccentTextColor = System.Drawing.Color.Empty;
            this.btnSetSerialAlto.Size = new System.Drawing.Size(59, 36);
            this.btnSetSerialAlto.TabIndex = 4;
            this.btnSetSerialAlto.Text = "set";
            this.btnSetSerialAlto.TxtAlign = NativeTextRenderer.TextAlignFlags.Center;
            this.btnSetSerialAlto.Type = MaterialSkin.Controls.MaterialButton.MaterialButtonType.Contained;
            this.btnSetSerialAlto.UseAccentColor = false;
            this.btnSetSerialAlto.UseVisualStyleBackColor = true;
            this.btnSetSerialAlto.Click += new System.EventHandler(this.btnSetSerialAlto_Click);
            // 
            // btnReloadSerialAlto
            // 
            this.btnReloadSerialAlto.AutoSize = false;
            this.btnReloadSerialAlto.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnReloadSerialAlto.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnReloadSerialAlto.Density = MaterialSkin.Controls.MaterialButton.MaterialButtonDensity.Default;
            this.btnReloadSerialAlto.Depth = 0;
            this.btnReloadSerialAlto.HighEmphasis = true;
            this.btnReloadSerialAlto.Icon = global::ASCOM.Giotto.Properties.Resources.baseline_refresh_black_36dp;
            this.btnReloadSerialAlto.Location = new System.Drawing.Point(423, 23);
            this.btnReloadSerialAlto.Margin = new System.Windows.Forms.Padding(10);
            this.btnReloadSerialAlto.MouseState = MaterialSkin.MouseState.HOVER;
            this.btnReloadSerialAlto.Name = "btnReloadSerialAlto";
            this.btnReloadSerialAlto.NoAccentTextColor = System.Drawing.Color.Empty;
            this.btnReloadSerialAlto.Size = new System.Drawing.Size(42, 36);
            this.btnReloadSerialAlto.TabIndex = 3;
            this.btnReloadSerialAlto.TxtAlign = NativeTextRenderer.TextAlignFlags.Center;
            this.btnReloadSerialAlto.Type = MaterialSkin.Controls.MaterialButton.MaterialButtonType.Contained;
            this.btnReloadSerialAlto.UseAccentColor = false;
            this.btnReloadSerialAlto.UseVisualStyleBackColor = true;
            this.btnReloadSerialAlto.Click += new System.EventHandler(this.btnReloadSerialAlto_Click);
            // 
            // cbSerialAlto
            // 
            this.cbSerialAlto.AutoResize = false;
            this.cbSerialAlto.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbSerialAlto.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cbSerialAlto.Depth = 0;
            this.cbSerialAlto.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbSerialAlto.DropDownHeight = 174;
            this.cbSerialAlto.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSerialAlto.DropDownWidth = 121;
            this.cbSerialAlto.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.cbSerialAlto.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.cbSerialAlto.FormattingEnabled = true;
            this.cbSerialAlto.Hint = "Serial Ports Avaiable";
            this.cbSerialAlto.IntegralHeight = false;
            this.cbSerialAlto.ItemHeight = 43;
            this.cbSerialAlto.Location = new System.Drawing.Point(17, 17);
            this.cbSerialAlto.MaxDropDownItems = 4;
            this.cbSerialAlto.MouseState = MaterialSkin.MouseState.OUT;
            this.cbSerialAlto.Name = "cbSerialAlto";
            this.cbSerialAlto.Size = new System.Drawing.Size(393, 49);
            this.cbSerialAlto.StartIndex = 0;
            this.cbSerialAlto.TabIndex = 0;
            this.cbSerialAlto.SelectedIndexChanged += new System.EventHandler(this.cbSerialAlto_SelectedIndexChanged);
            // 
            // tabAdvSettings
            // 
            this.tabAdvSettings.BackColor = System.Drawing.Color.White;
            this.tabAdvSettings.Controls.Add(this.materialCard10);
            this.tabAdvSettings.ImageKey = "settings_FILL1_wght400_GRAD0_opsz48.png";
            this.tabAdvSettings.Location = new System.Drawing.Point(4, 43);
            this.tabAdvSettings.Name = "tabAdvSettings";
            this.tabAdvSettings.Size = new System.Drawing.Size(657, 193);
            this.tabAdvSettings.TabIndex = 2;
            this.tabAdvSettings.Text = "Advanced settings";
            // 
            // materialCard10
            // 
            this.materialCard10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.materialCard10.Controls.Add(this.swEnaDrkm);
            this.materialCard10.Controls.Add(this.swEnaLog);
            this.materialCard10.Depth = 0;
            this.materialCard10.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.materialCard10.Location = new System.Drawing.Point(85, 14);
            this.materialCard10.Margin = new System.Windows.Forms.Padding(14);
            this.materialCard10.MouseState = MaterialSkin.MouseState.HOVER;
            this.materialCard10.Name = "materialCard10";
            this.materialCard10.Padding = new System.Windows.Forms.Padding(14);
            this.materialCard10.Size = new System.Drawing.Size(239, 141);
            this.materialCard10.TabIndex = 7;
            // 
            // swEnaDrkm
            // 
            this.swEnaDrkm.AutoSize = true;
            this.swEnaDrkm.BackColor = System.Drawing.Color.White;
            this.swEnaDrkm.Checked = global::ASCOM.Giotto.Properties.Settings.Default.enDrkMode;
            this.swEnaDrkm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.swEnaDrkm.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::ASCOM.Giotto.Properties.Settings.Default, "enDrkMode", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.swEnaDrkm.Depth = 0;
            this.swEnaDrkm.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.swEnaDrkm.Location = new System.Drawing.Point(28, 14);
            this.swEnaDrkm.Margin = new System.Windows.Forms.Padding(0);
            this.swEnaDrkm.MouseLocation = new System.Drawing.Point(-1, -1);
            this.swEnaDrkm.MouseState = MaterialSkin.MouseState.HOVER;
            this.swEnaDrkm.Name = "swEnaDrkm";
            this.swEnaDrkm.Ripple = true;
            this.swEnaDrkm.Size = new System.Drawing.Size(135, 37);
            this.swEnaDrkm.TabIndex = 4;
            this.swEnaDrkm.Text = "Dark Mode";
            this.swEnaDrkm.UseVisualStyleBackColor = false;
            // 
            // swEnaLog
            // 
            this.swEnaLog.AutoSize = true;
            this.swEnaLog.Checked = global::ASCOM.Giotto.Properties.Settings.Default.enTrace;
            this.swEnaLog.CheckState = System.Windows.Forms.CheckState.Checked;
            this.swEnaLog.Cursor = System.Windows.Forms.Cursors.Hand;
            this.swEnaLog.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::ASCOM.Giotto.Properties.Settings.Default, "enTrace", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.swEnaLog.Depth = 0;
            this.swEnaLog.Location = new System.Drawing.Point(28, 84);
            this.swEnaLog.Margin = new System.Windows.Forms.Padding(0);
            this.swEnaLog.MouseLocation = new System.Drawing.Point(-1, -1);
            this.swEnaLog.MouseState = MaterialSkin.MouseState.HOVER;
            this.swEnaLog.Name = "swEnaLog";
            this.swEnaLog.Ripple = true;
            this.swEnaLog.Size = new System.Drawing.Size(155, 37);
            this.swEnaLog.TabIndex = 5;
            this.swEnaLog.Text = "Create log file";
            this.swEnaLog.UseVisualStyleBackColor = true;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::ASCOM.Giotto.Properties.Resources.ASCOM1;
            this.pictureBox2.Location = new System.Drawing.Point(91, 308);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(67, 76);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 2;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::ASCOM.Giotto.Properties.Resources.logo;
            this.pictureBox1.Location = new System.Drawing.Point(369, 307);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(286, 77);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // frmMaterial
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(670, 389);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.materialTabControl1);
            this.DrawerAutoShow = true;
            this.DrawerBackgroundWithAccent = true;
            this.DrawerShowIconsWhenHidden = true;
            this.DrawerTabControl = this.materialTabControl1;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmMaterial";
            this.Sizable = false;
            this.Text = "JALLETIX CoverCalibrator Driver";
            this.Load += new System.EventHandler(this.frmMaterial_Load);
            this.Shown += new System.EventHandler(this.frmMaterial_Loaded);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMaterial_Closing);
            this.materialTabControl1.ResumeLayout(false);
            this.tabSerialGiotto.ResumeLayout(false);
            this.materialCard1.ResumeLayout(false);
            this.materialCard1.PerformLayout();
            this.materialCard9.ResumeLayout(false);
            this.tabSerialAlto.ResumeLayout(false);
            this.materialCard3.ResumeLayout(false);
            this.materialCard3.PerformLayout();
            this.materialCard2.ResumeLayout(false);
            this.tabAdvSettings.ResumeLayout(false);
            this.materialCard10.ResumeLayout(false);
            this.materialCard10.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.ImageList imageList1;
        private MaterialSkin.Controls.MaterialTabControl materialTabControl1;
        private System.Windows.Forms.TabPage tabSerialGiotto;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.TabPage tabAdvSettings;
        private MaterialSkin.Controls.MaterialCard materialCard9;
        private MaterialSkin.Controls.MaterialComboBox cbSerialGiotto;
        private MaterialSkin.Controls.MaterialButton btnSetSerialGiotto;
        private MaterialSkin.Controls.MaterialButton btnReloadSerialGiotto;
        private MaterialSkin.Controls.MaterialCard materialCard10;
        private MaterialSkin.Controls.MaterialSwitch swEnaDrkm;
        private MaterialSkin.Controls.MaterialSwitch swEnaLog;
        private MaterialSkin.Controls.MaterialCard materialCard1;
        private MaterialSkin.Controls.MaterialSwitch swEnaGiotto;
        private System.Windows.Forms.TabPage tabSerialAlto;
        private MaterialSkin.Controls.MaterialCard materialCard2;
        private MaterialSkin.Controls.MaterialSwitch swEnaAlto;
        private MaterialSkin.Controls.MaterialButton btnSetSerialAlto;
        private MaterialSkin.Controls.MaterialButton btnReloadSerialAlto;
        private MaterialSkin.Controls.MaterialComboBox cbSerialAlto;
        private MaterialSkin.Controls.MaterialCard materialCard3;
    }
}
