using System.Text.RegularExpressions;

namespace System.Windows.Forms
{
    /// <summary>
    /// Text box that takes a dotted IPv4 address: at most four numbers from 0 to 255, with no
    /// leading zeros.
    /// </summary>
    public class IPAddressBox : FilteredTextBox
    {
        /// <summary>
        /// When set, Tab moves the caret to the next number of the address before it leaves the
        /// box.
        /// </summary>
        public bool AllowInternalTab { get; set; }

        /// <summary>
        /// When set, the height follows the font.
        /// </summary>
        public bool AutoHeight
        {
            get { return AutoSize; }
            set { AutoSize = value; }
        }

        protected override bool Accepts(string text)
        {
            string[] parts = text.Split('.');
            if (parts.Length > 4)
            {
                return false;
            }
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].Length == 0 ? i < parts.Length - 1 : !Regex.IsMatch(parts[i], @"^(0|[1-9]\d{0,2})$") || int.Parse(parts[i]) > 255)
                {
                    return false;
                }
            }
            return true;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            if (keyData == Keys.Tab && AllowInternalTab && Text.IndexOf('.', SelectionStart) >= 0)
            {
                return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyData == Keys.Tab && AllowInternalTab && Text.IndexOf('.', SelectionStart) >= 0)
            {
                Select(Text.IndexOf('.', SelectionStart) + 1, 0);
                e.Handled = true;
                e.SuppressKeyPress = true;
                return;
            }
            base.OnKeyDown(e);
        }
    }
}
