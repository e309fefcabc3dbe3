/*
 * Draws a section heading on an argument page instead of an input field. RenderUI reads Name and
 * Level from the JToken in Tag, picks a font, background and margin by level, and stores the name,
 * font and level in fields. OnPaint draws the name from those fields, and a resize invalidates the
 * whole control so the text is redrawn at the new width. GetArgument always returns null, so this
 * control yields no argument value.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetMenuPageControl", Type = typeof(ProfiNetMenuPageControl))]
    public partial class ProfiNetMenuPageControl : UserControl, IProfiNetArgumentPageControl
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Painting state written by the constructor and RenderUI and read only by OnPaint; an
        /// empty name, a null font or a level below 1 suppresses drawing.
        /// </summary>
        Font MenuFont;
        string MenuName;
        int MenuLevel;

        public void RenderUI()
        {
            // Cleared first, so a missing Tag or Name leaves nothing to draw instead of the
            // constructor's sample text.
            this.MenuFont = null;
            this.MenuName = null;
            this.MenuLevel = 0;
            JToken jToken = this.Tag as JToken;
            if (jToken == null)
            {
                return;
            }
            string menuName = jToken.Value<string>("Name");
            if (string.IsNullOrEmpty(menuName))
            {
                return;
            }
            // Level defaults to 4 when absent, so an entry without a level gets the smallest bold
            // style: 12pt on light gray.
            int menuLevel = 4;
            JValue levelJValue = jToken["Level"] as JValue;
            if (levelJValue != null)
            {
                menuLevel = levelJValue.Value<int>();
            }
            Font menuFont = this.Font;
            if (menuLevel > 3)
            {
                menuFont = new System.Drawing.Font(this.Font.FontFamily, 12F, FontStyle.Bold, GraphicsUnit.Point);
                this.BackColor = System.Drawing.Color.LightGray;
                // All is assigned before Top, so every side is zero except a 2-pixel top margin,
                // giving Padding(0, 2, 0, 0).
                this.Margin = new Padding()
                {
                    All = 0,
                    Top = 2
                };
            }
            else if (menuLevel == 3)
            {
                menuFont = new System.Drawing.Font(this.Font.FontFamily, 16F, FontStyle.Bold, GraphicsUnit.Point);
                this.BackColor = System.Drawing.Color.LightGray;
                this.Margin = new Padding()
                {
                    All = 0,
                    Top = 2
                };
            }
            else if (menuLevel == 2)
            {
                menuFont = new System.Drawing.Font(this.Font.FontFamily, 18F, FontStyle.Bold, GraphicsUnit.Point);
                this.BackColor = System.Drawing.SystemColors.ControlDark;
            }
            else if (menuLevel == 1)
            {
                menuFont = new System.Drawing.Font(this.Font.FontFamily, 24F, FontStyle.Bold, GraphicsUnit.Point);
                this.BackColor = System.Drawing.SystemColors.ControlDark;
                this.Margin = new Padding()
                {
                    All = 0,
                    Bottom = 2
                };
            }
            else
            {
                // Level 0 or below gets a 9pt regular font, but OnPaint skips levels under 1, so
                // such an entry stays blank.
                menuFont = new System.Drawing.Font(this.Font.FontFamily, 9F, FontStyle.Regular, GraphicsUnit.Point);
            }
            this.MenuFont = menuFont;
            this.MenuName = menuName;
            this.MenuLevel = menuLevel;
        }

        public void CloseUI()
        {
        }

        public JToken GetArgument()
        {
            return null;
        }

        public ProfiNetMenuPageControl()
        {
            InitializeComponent();
            // Sample heading values that are painted until RenderUI overwrites them.
            MenuFont = this.Font;
            MenuName = "Test Menu Text";
            MenuLevel = 1;
        }

        private void ProfiNetMenuPageControl_SizeChanged(object sender, System.EventArgs e)
        {
            this.Invalidate(new Rectangle(0, 0, this.Width, this.Height));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (string.IsNullOrEmpty(MenuName))
            {
                return;
            }
            if (MenuFont == null)
            {
                return;
            }
            if (MenuLevel < 1)
            {
                return;
            }
            {
                // Text is laid out in a band 50 pixels high across the full width. Level 1 is
                // centred horizontally and the other levels are left-aligned; all are drawn on one
                // vertically centred line.
                Rectangle menuRc = new Rectangle(0, 0, this.Width, 50);
                TextFormatFlags menuFlags = TextFormatFlags.Default;
                if (MenuLevel == 1)
                {
                    menuFlags = TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;
                }
                else
                {
                    menuFlags = TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;
                }
                TextRenderer.DrawText(e.Graphics, MenuName, MenuFont, menuRc, Color.Black, menuFlags);
            }
        }
    }
}
