// Stand-in for IPAddressControlLib.IPAddressControl, an outside control that no registry
// serves: only the members part 064 calls, written from its callers.
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace IPAddressControlLib
{
    /// <summary>
    /// Control to enter an IPv4 address in four fields of 0 to 255, separated by dots.
    /// </summary>
    public class IPAddressControl : UserControl
    {
        private readonly TextBox[] fields = new TextBox[4];
        private const int DotWidth = 10;
        private bool allowInternalTab;
        private bool autoHeight;

        public IPAddressControl()
        {
            for (int i = 0; i < fields.Length; i++)
            {
                TextBox field = new TextBox();
                field.BorderStyle = BorderStyle.None;
                field.TextAlign = HorizontalAlignment.Center;
                field.MaxLength = 3;
                field.TabStop = i == 0;
                field.KeyPress += Field_KeyPress;
                field.TextChanged += Field_TextChanged;
                fields[i] = field;
            }
            Controls.AddRange(fields);
        }

        /// <summary>
        /// When set, Tab moves between the four fields before it leaves the control.
        /// </summary>
        public bool AllowInternalTab
        {
            get { return allowInternalTab; }
            set
            {
                allowInternalTab = value;
                for (int i = 1; i < fields.Length; i++)
                {
                    fields[i].TabStop = value;
                }
            }
        }

        /// <summary>
        /// When set, the height follows the font.
        /// </summary>
        public bool AutoHeight
        {
            get { return autoHeight; }
            set
            {
                autoHeight = value;
                PerformLayout();
            }
        }

        public bool ReadOnly
        {
            get { return fields[0].ReadOnly; }
            set
            {
                foreach (TextBox field in fields)
                {
                    field.ReadOnly = value;
                }
            }
        }

        /// <summary>
        /// Whether all four fields are empty.
        /// </summary>
        public bool Blank
        {
            get { return Array.TrueForAll(fields, field => field.Text.Length == 0); }
        }

        /// <summary>
        /// The address as "a.b.c.d"; set, each part that is not a number from 0 to 255 is left
        /// empty.
        /// </summary>
        public override string Text
        {
            get { return string.Join(".", Array.ConvertAll(fields, field => field.Text)); }
            set
            {
                string[] parts = (value ?? string.Empty).Split('.');
                for (int i = 0; i < fields.Length; i++)
                {
                    fields[i].Text = i < parts.Length && IsOctet(parts[i].Trim()) ? parts[i].Trim() : string.Empty;
                }
            }
        }

        private static bool IsOctet(string text)
        {
            return Regex.IsMatch(text, @"^(0|[1-9]\d{0,2})$") && int.Parse(text) <= 255;
        }

        private void Field_KeyPress(object sender, KeyPressEventArgs e)
        {
            TextBox field = (TextBox)sender;
            int index = Array.IndexOf(fields, field);
            if (char.IsControl(e.KeyChar) || field.ReadOnly)
            {
                return;
            }
            e.Handled = true;
            if (e.KeyChar == '.')
            {
                if (field.Text.Length > 0 && index < fields.Length - 1)
                {
                    fields[index + 1].Focus();
                    fields[index + 1].SelectAll();
                }
                return;
            }
            string text = field.Text.Remove(field.SelectionStart, field.SelectionLength).Insert(field.SelectionStart, e.KeyChar.ToString());
            if (IsOctet(text))
            {
                e.Handled = false;
            }
        }

        private void Field_TextChanged(object sender, EventArgs e)
        {
            TextBox field = (TextBox)sender;
            int index = Array.IndexOf(fields, field);
            if (field.Focused && field.Text.Length == 3 && index < fields.Length - 1)
            {
                fields[index + 1].Focus();
                fields[index + 1].SelectAll();
            }
            OnTextChanged(EventArgs.Empty);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            foreach (Control control in Controls)
            {
                control.BackColor = BackColor;
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (autoHeight && ClientSize.Height != fields[0].PreferredHeight)
            {
                Height = fields[0].PreferredHeight + Height - ClientSize.Height;
            }
            int fieldWidth = Math.Max(1, (ClientSize.Width - DotWidth * (fields.Length - 1)) / fields.Length);
            int top = Math.Max(0, (ClientSize.Height - fields[0].Height) / 2);
            for (int i = 0; i < fields.Length; i++)
            {
                fields[i].SetBounds(i * (fieldWidth + DotWidth), top, fieldWidth, fields[i].Height);
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < fields.Length - 1; i++)
            {
                Rectangle dot = new Rectangle(fields[i].Right, 0, DotWidth, ClientSize.Height);
                TextRenderer.DrawText(e.Graphics, ".", Font, dot, Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            }
        }
    }
}
