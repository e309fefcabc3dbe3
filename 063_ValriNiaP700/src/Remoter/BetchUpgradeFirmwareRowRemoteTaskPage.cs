using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Remoter
{
    /// <summary>
    /// One device's row in the batch-upgrade window: name, type, IP address and the state of its
    /// transfer (progress, then done or failed). Tag holds the device token; the remoters report
    /// on the row of the device in transfer from their worker threads.
    /// </summary>
    public class BetchUpgradeFirmwareRowRemoteTaskPage : UserControl
    {
        private readonly TableLayoutPanel rowTLP = new TableLayoutPanel();
        private readonly Label deviceNameLB = new Label();
        private readonly Label deviceTypeLB = new Label();
        private readonly Label ipAddressLB = new Label();
        private readonly Label statusLB = new Label();
        private readonly ProgressBar progressBar = new ProgressBar();

        public BetchUpgradeFirmwareRowRemoteTaskPage()
        {
            rowTLP.Dock = DockStyle.Fill;
            rowTLP.ColumnCount = 4;
            // One row as high as the control: without its style Mono makes the row taller than the
            // control, and the labels' texts, centred in it, fall below what is seen.
            rowTLP.RowCount = 1;
            rowTLP.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            for (int i = 0; i < 4; i++)
            {
                rowTLP.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            }
            Panel statusPanel = new Panel { Dock = DockStyle.Fill };
            progressBar.Dock = DockStyle.Fill;
            statusLB.Dock = DockStyle.Fill;
            statusLB.Visible = false;
            statusPanel.Controls.Add(progressBar);
            statusPanel.Controls.Add(statusLB);
            foreach (Label label in new[] { deviceNameLB, deviceTypeLB, ipAddressLB, statusLB })
            {
                label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                label.AutoEllipsis = true;
            }
            rowTLP.Controls.Add(deviceNameLB, 0, 0);
            rowTLP.Controls.Add(deviceTypeLB, 1, 0);
            rowTLP.Controls.Add(ipAddressLB, 2, 0);
            rowTLP.Controls.Add(statusPanel, 3, 0);
            deviceNameLB.Dock = deviceTypeLB.Dock = ipAddressLB.Dock = DockStyle.Fill;
            Controls.Add(rowTLP);
            // As wide as the page's header, so each text stands under its column's title.
            Size = new System.Drawing.Size(800, 30);
        }

        public void RenderUI()
        {
            JToken device = Tag as JToken;
            if (device != null)
            {
                deviceNameLB.Text = device.Value<string>("Name");
                deviceTypeLB.Text = device.Value<string>("DeviceType");
                ipAddressLB.Text = device.Value<string>("IPAddress");
            }
        }

        public void CloseUI()
        {
        }

        /// <summary>
        /// progress is the confirmed part of the file, 0 to 1; 1 shows the row as done.
        /// </summary>
        public void OnProgress(float progress)
        {
            Show(progress >= 1 ? "${P700.FBU.Succeed}" : null, (int)(progress * 100));
        }

        public void OnError()
        {
            Show("${P700.FBU.Failed}", progressBar.Value);
        }

        public void OnTimeout()
        {
            Show("${P700.FBU.Timeout}", progressBar.Value);
        }

        private void Show(string key, int percent)
        {
            string text = key == null ? null : TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate(key);
            MethodInvoker show = () =>
            {
                progressBar.Value = System.Math.Max(0, System.Math.Min(100, percent));
                statusLB.Text = text;
                statusLB.Visible = text != null;
                progressBar.Visible = text == null;
            };
            if (InvokeRequired)
            {
                BeginInvoke(show);
            }
            else
            {
                show();
            }
        }
    }
}
