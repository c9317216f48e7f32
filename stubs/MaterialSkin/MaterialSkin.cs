// Stand-in for the MaterialSkin library (not served here): the types and members that the setup
// form and its designer use, on top of the plain WinForms controls. The manager applies its theme
// and colour scheme to the forms it manages.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MaterialSkin
{
    public enum MouseState { HOVER, DOWN, OUT }

    public enum TextShade { WHITE, BLACK }

    public class ColorScheme
    {
        public readonly Color PrimaryColor, DarkPrimaryColor, LightPrimaryColor, AccentColor, TextColor;

        public ColorScheme(Color primary, Color darkPrimary, Color lightPrimary, Color accent, TextShade textShade)
        {
            PrimaryColor = primary;
            DarkPrimaryColor = darkPrimary;
            LightPrimaryColor = lightPrimary;
            AccentColor = accent;
            TextColor = textShade == TextShade.WHITE ? Color.White : Color.Black;
        }
    }

    public class MaterialSkinManager
    {
        public enum Themes : byte { LIGHT, DARK }

        public static MaterialSkinManager Instance { get; } = new MaterialSkinManager();

        private readonly List<Controls.MaterialForm> formsToManage = new List<Controls.MaterialForm>();
        private Themes theme = Themes.LIGHT;
        private ColorScheme colorScheme = new ColorScheme(Color.Gray, Color.DimGray, Color.LightGray, Color.Orange, TextShade.WHITE);

        public bool EnforceBackcolorOnAllComponents { get; set; }

        public Themes Theme
        {
            get => theme;
            set { theme = value; UpdateBackgrounds(); }
        }

        public ColorScheme ColorScheme
        {
            get => colorScheme;
            set { colorScheme = value; UpdateBackgrounds(); }
        }

        public Color BackgroundColor => theme == Themes.DARK ? Color.FromArgb(50, 50, 50) : Color.FromArgb(255, 255, 255);

        public Color TextColor => theme == Themes.DARK ? Color.White : Color.Black;

        public void AddFormToManage(Controls.MaterialForm materialForm)
        {
            formsToManage.Add(materialForm);
            UpdateBackgrounds();
        }

        private void UpdateBackgrounds()
        {
            formsToManage.RemoveAll(f => f.IsDisposed);
            foreach (Controls.MaterialForm form in formsToManage)
            {
                form.BackColor = BackgroundColor;
                form.ForeColor = TextColor;
                if (EnforceBackcolorOnAllComponents)
                    UpdateControls(form.Controls);
                form.Invalidate(true);
            }
        }

        private void UpdateControls(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                control.BackColor = control is Button ? colorScheme.PrimaryColor : BackgroundColor;
                control.ForeColor = control is Button ? colorScheme.TextColor : TextColor;
                UpdateControls(control.Controls);
            }
        }
    }
}

namespace MaterialSkin.Controls
{
    /// <summary>
    /// Unlike MaterialSkin's form, this stub is a plain Form: the drawer properties are only
    /// stored, and no custom title bar or drawer is drawn.
    /// </summary>
    public class MaterialForm : Form
    {
        public bool DrawerAutoShow { get; set; }
        public bool DrawerBackgroundWithAccent { get; set; }
        public bool DrawerShowIconsWhenHidden { get; set; }
        public TabControl DrawerTabControl { get; set; }
        public bool Sizable { get; set; } = true;
    }

    public class MaterialTabControl : TabControl
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
    }

    public class MaterialCard : Panel
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
    }

    /// <summary>
    /// Unlike MaterialSkin's switch, this is drawn as a plain check box; Ripple and Depth are only
    /// stored.
    /// </summary>
    public class MaterialSwitch : CheckBox
    {
        public int Depth { get; set; }
        public Point MouseLocation { get; set; }
        public MouseState MouseState { get; set; }
        public bool Ripple { get; set; }
    }

    public class MaterialButton : Button
    {
        public enum MaterialButtonDensity { Default, Dense }

        public enum MaterialButtonType { Text, Outlined, Contained }

        public MaterialButtonDensity Density { get; set; }
        public int Depth { get; set; }
        public bool HighEmphasis { get; set; }
        public Image Icon { get => Image; set => Image = value; }
        public MouseState MouseState { get; set; }
        public Color NoAccentTextColor { get; set; }
        public NativeTextRenderer.TextAlignFlags TxtAlign { get; set; }
        public MaterialButtonType Type { get; set; }
        public bool UseAccentColor { get; set; }
    }

    public class MaterialComboBox : ComboBox
    {
        public bool AutoResize { get; set; }
        public int Depth { get; set; }
        public string Hint { get; set; }
        public MouseState MouseState { get; set; }
        public int StartIndex { get; set; }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            e.ItemHeight = ItemHeight;
            base.OnMeasureItem(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), Font, e.Bounds, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            base.OnDrawItem(e);
        }
    }
}

public class NativeTextRenderer
{
    public enum TextAlignFlags { Left, Center, Right }
}
