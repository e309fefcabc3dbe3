/*
 * Shows one device and the live status of its upgrade task in a four-column row. RenderUI fills
 * the labels from the JSON in Tag and sets the status to waiting. Every reporter callback, which
 * may arrive on another thread, goes through ShowStatus, which moves the update to the UI thread
 * when needed.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter
{
    /// <summary>
    /// One device of a batch firmware upgrade, under the FBUHeader columns (name, device type, IP
    /// address, status); the device's upgrade task reports its progress and outcome to it.
    /// </summary>
    [ToolboxItem(false)]
    public class FBURow : UserControl, IAppUIRender, IAppUICloser, ITTReporter, ITTProgressReporter, ITTStatusReporter,
        ITTSucceedReporter, ITTFailedReporter, ITTErrorReporter, ITTTimeoutReporter
    {
        /// <summary>
        /// Only statusLB changes after RenderUI; the other three labels are set once.
        /// </summary>
        private readonly Label nameLB = new Label(), deviceTypeLB = new Label(), ipAddressLB = new Label(), statusLB = new Label();

        public FBURow()
        {
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 4, RowCount = 1 };
            foreach (Label label in new[] { nameLB, deviceTypeLB, ipAddressLB, statusLB })
            {
                // One 25% column per label, four in all, so the columns split the width evenly.
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
                label.Dock = DockStyle.Fill;
                label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                table.Controls.Add(label);
            }
            this.Controls.Add(table);
            this.Height = 30;
        }

        /// <summary>
        /// Holds the task this row reports for; nothing in the row reads it.
        /// </summary>
        public object Task { get; set; }

        /// <summary>Shows the device held in Tag (a JToken with Name, DeviceType and IPAddress).</summary>
        public void RenderUI()
        {
            JToken device = this.Tag as JToken;
            nameLB.Text = device?.Value<string>("Name");
            deviceTypeLB.Text = device?.Value<string>("DeviceType");
            ipAddressLB.Text = device?.Value<string>("IPAddress");
            // When no language helper is configured, Translate returns the key itself, so the raw
            // key is shown.
            statusLB.Text = Translate("${P600.FBU.Waiting}");
        }

        public void CloseUI()
        {
        }

        /// <summary>
        /// progress is a fraction that is shown rounded to a whole percent: 0.5 shows "50%" and
        /// 0.126 shows "13%".
        /// </summary>
        public void OnProgress(float progress) => ShowStatus(string.Format("{0:0}%", progress * 100));

        public bool OnStatus(string param) => ShowStatus(param);

        public bool OnSucceed(object param) => ShowStatus(Translate("${P600.FBU.Succeed}"));

        public bool OnFailed(object param) => ShowStatus(Translate("${P600.FBU.Failed}"));

        public bool OnError(object param) => ShowStatus(Translate("${P600.FBU.Error}"));

        public bool OnTimeout(object param) => ShowStatus(Translate("${P600.FBU.Timeout}"));

        /// <summary>
        /// Falls back to the key itself when LanguageHelper is null or returns null.
        /// </summary>
        private static string Translate(string key) => TATKConfiguration.LanguageHelper?.Translate(key) ?? key;

        private bool ShowStatus(string text)
        {
            // Without a handle, BeginInvoke cannot be used, so the label is set directly; with
            // one, calls from other threads go through BeginInvoke and do not wait.
            if (this.IsHandleCreated && this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => statusLB.Text = text));
            }
            else
            {
                statusLB.Text = text;
            }
            // Always returns true, whichever path was taken.
            return true;
        }
    }
}
