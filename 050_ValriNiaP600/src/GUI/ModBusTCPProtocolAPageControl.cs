/*
 * Shows and edits a settings object held in Tag as a JToken. RenderUI copies its Enable, Port,
 * LinkCount and KeepAliveTime values into a checkbox and three integer boxes, loads translated
 * error texts and makes the boxes read-only while Enable is off. Check reads the controls back and
 * returns a new JObject, or null when the port is empty. The checkbox handler re-applies the
 * read-only state. RenderUI must run with Tag set before Check, because the message texts are
 * loaded only there.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using Renci.SshNet.Messages;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;

namespace ValriNia.P600.GUI {
    [ToolboxItem(false)]
    [AppUI(Name = @"ModBusTCPProtocolAPageControl", Type = typeof(ModBusTCPProtocolAPageControl))]
    public partial class ModBusTCPProtocolAPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource(@"LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource(@"GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// Set while RenderUI or the checkbox handler changes controls, so the CheckedChanged
        /// raised by assigning enableCB.Checked in RenderUI is ignored.
        /// </summary>
        bool ShieldEvent = false;

        #region error

        /// <summary>
        /// These stay null until RenderUI finds a JToken in Tag; Check shows them in its message
        /// box.
        /// </summary>
        string ErrorText = null;

        string PortNULLText = null;
        string LinkCountNULL = null;
        string KeepAliveNULLText = null;
        #endregion

        public ModBusTCPProtocolAPageControl() {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing to the controls or texts when Tag is not a JToken, but still suspends and
        /// resumes layout and clears ShieldEvent.
        /// </summary>
        public void RenderUI() {
            ShieldEvent = true;
            SuspendLayout();
            centerTLP.SuspendLayout();
            enableCB.SuspendLayout();
            portTB.SuspendLayout();
            linkCountTB.SuspendLayout();
            keepAliveTB.SuspendLayout();

            // The do/while(false) block lets break jump straight to the resume steps below.
            do {
                JToken jtoken = Tag as JToken;

                if (jtoken == null) break;

                #region 开启

                bool Enable = jtoken.Value<bool>("Enable");

                enableCB.Checked = Enable;

                #endregion

                if (true) {
                    string Port = jtoken.Value<string>("Port");

                    portTB.Text = Port;
                }

                if (true) {
                    string LinkCount = jtoken.Value<string>("LinkCount");

                    linkCountTB.Text = LinkCount;
                }

                if (true) {
                    string KeepAlive = jtoken.Value<string>("KeepAliveTime");

                    keepAliveTB.Text = KeepAlive;
                }

                ErrorText = LanguageHelper.Translate(@"${P600.MessageType.Error}");

                PortNULLText = LanguageHelper.Translate(@"${P600.GUI.ModBus.IO.PortNULL}");
                LinkCountNULL = LanguageHelper.Translate(@"${P600.GUI.ModBus.IO.LinkCountNULL}");
                KeepAliveNULLText = LanguageHelper.Translate(@"${P600.GUI.ModBus.IO.KeepAliveNULL}");

                // The three boxes are editable only while Enable is checked.
                portTB.ReadOnly = !Enable;
                linkCountTB.ReadOnly = !Enable;
                keepAliveTB.ReadOnly = !Enable;

            } while (false);

            keepAliveTB.ResumeLayout(false);
            linkCountTB.ResumeLayout(false);
            portTB.ResumeLayout(false);

            centerTLP.ResumeLayout(false);
            ResumeLayout(true);
            ShieldEvent = false;
        }

        /// <summary>
        /// 检查信息是否有误
        /// </summary>
        /// <returns>如果发现错误则返回null,否则返回数据json串</returns>
        public JToken Check() {
            // Stays null if the empty-port check breaks out, so callers get null on that error.
            JToken value = null;

            #region 数据

            bool Enable = enableCB.Checked;

            string Port = portTB.Text.Trim();
            string LinkCount = linkCountTB.Text.Trim();
            string KeepAliveStr = keepAliveTB.Text.Trim();

            do {
                if (string.IsNullOrEmpty(Port)) {
                    MessageBox.Show(GUIStack.Peek(), PortNULLText, ErrorText,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                }
                // An empty link count becomes "1", and the text box is rewritten so the user sees
                // the stored value.
                if (string.IsNullOrEmpty(LinkCount)) {
                    LinkCount = "1";
                    linkCountTB.Text = "1";
                } else {
                    int linkCount = 0;

                    // An unparsable value is logged and leaves linkCount at 0, which the next test
                    // turns into "1"; for example "abc" gives "1", "0" gives "1", "20" gives "15"
                    // and "7" is kept as typed.
                    try {
                        linkCount = Int32.Parse(LinkCount);
                    } catch (Exception ex) {
                        log.Error(ex, "无法将字符串转化为数字");
                    }

                    if (linkCount < 1) {
                        LinkCount = "1";
                        linkCountTB.Text = "1";
                    }
                    if (linkCount > 15) {
                        LinkCount = "15";
                        linkCountTB.Text = "15";
                    }
                }
                // An empty keep-alive becomes "1000"; any other text is stored without parsing.
                if (string.IsNullOrEmpty(KeepAliveStr)) {
                    KeepAliveStr = "1000";
                    keepAliveTB.Text = "1000";
                }

                // Port, LinkCount and KeepAliveTime are stored as strings, while Enable is stored
                // as a bool, matching how RenderUI reads them.
                value = new JObject();

                value["Enable"] = Enable;

                value["Port"] = Port;
                value["LinkCount"] = LinkCount;
                value["KeepAliveTime"] = KeepAliveStr;

            } while (false);
            #endregion

            return value;
        }

        /// <summary>
        /// Drops the injected references; RenderUI reaches LanguageHelper and Check reaches
        /// GUIStack through these fields.
        /// </summary>
        public void CloseUI() {
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        #region 事件

        /// <summary>
        /// Runs only for user changes; it raises ShieldEvent itself while it works, and changes the
        /// read-only state only when Tag holds a JToken.
        /// </summary>
        private void enableCB_CheckedChanged(object sender, EventArgs e) {
            if (!ShieldEvent) {
                ShieldEvent = true;
                SuspendLayout();
                centerTLP.SuspendLayout();
                enableCB.SuspendLayout();
                portTB.SuspendLayout();
                linkCountTB.SuspendLayout();
                keepAliveTB.SuspendLayout();

                do {
                    JToken jtoken = Tag as JToken;

                    if (jtoken == null) break;

                    bool Enable = enableCB.Checked;

                    portTB.ReadOnly = !Enable;
                    linkCountTB.ReadOnly = !Enable;
                    keepAliveTB.ReadOnly = !Enable;

                } while (false);

                keepAliveTB.ResumeLayout(false);
                linkCountTB.ResumeLayout(false);
                portTB.ResumeLayout(false);
                centerTLP.ResumeLayout(false);
                ResumeLayout(true);
                ShieldEvent = false;
            }
        }

        #endregion

    }
}
