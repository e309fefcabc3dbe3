/*
 * Builds an HTML report from the JArray stored in the form's Tag and shows it in the embedded
 * browser when the form loads. Each array element becomes one block with the file name as a
 * heading, then its status, its type in red, and its message. The Tag must be set before the form
 * is shown, because rendering happens only in the Load handler. The OK button just closes the
 * form.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Text;

namespace PelmeDor.Common.GSD.GUI
{
    public partial class GSDFileCheckReportPageForm : Form
    {
        public GSDFileCheckReportPageForm()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// 初始化UI
        /// </summary>
        public void RenderUI()
        {
            JArray array = Tag as JArray;
            // A Tag that is missing, is not a JArray, or is an empty array returns before
            // DocumentText is set, so the browser stays blank.
            if (array == null)
            {
                return;
            }
            if (array.Count < 1)
            {
                return;
            }
            StringBuilder sb = new StringBuilder("<!DOCTYPE html>\n");
            sb.Append("<html>\n");
            sb.Append("<body>\n");

            foreach (JToken token in array)
            {
                sb.Append("<div>\n");
                string fileName = token.Value<string>("FileName");
                sb.Append("<h1>");
                // Each value is HTML-encoded, so characters such as < or & in a file name or
                // message show as text instead of being read as markup.
                sb.Append(WebUtility.HtmlEncode(fileName));
                sb.Append("</h1>\n");
                string status = token.Value<string>("Status");
                sb.Append("<p>");
                sb.Append(WebUtility.HtmlEncode(status));
                sb.Append("</p>\n");
                string type = token.Value<string>("Type");
                sb.Append("<p style=\"color: red\">");
                sb.Append(WebUtility.HtmlEncode(type));
                sb.Append("<p/>\n");
                string info = token.Value<string>("Message");
                sb.Append("<p>");
                sb.Append(WebUtility.HtmlEncode(info));
                sb.Append("</p>\n");
                sb.Append("</div>\n");
            }

            sb.Append("</body>\n");
            sb.Append("</html>\n");
            // The whole page is built in the StringBuilder first and then given to the browser in
            // one assignment.
            webBrowser.DocumentText = sb.ToString();
        }

        private void GSDFileCheckReportPageForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
