/*
 * Shows and edits one network port of a remote device. RenderUI reads the device IP from the
 * JToken in Tag and fetches the port settings on a worker thread. On the UI thread it then hands
 * them to the embedded ETHAPageControl and docks that control into contentPanel. Pressing OK has
 * that control validate its fields; when they pass, the device IP and the edited settings are sent
 * on another worker thread. Tag must hold a JToken with a non-empty IPAddress before either path
 * does anything, and CloseUI drops the server and GUI stack references.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;

using Newtonsoft.Json.Linq;
using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

namespace ValriNia.P600.GUI
{
    /// <summary>
    /// 主机的网络端口页控件
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "CI610ETHAPageControl", Type = typeof(CI610ETHAPageControl))]
    public class CI610ETHAPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        #region 组件变量
        private IContainer components = null;
        private TableLayoutPanel centerTLP;
        private TableLayoutPanel topTLP;
        private Panel contentPanel;
        private TableLayoutPanel buttonTLP;
        private Button okBtn;
        #endregion
        #region 组件资源
        [AppResource] public IEventServerClient ServerClient;
        [AppResource("GUIStack")] public TorvoLin.IGUIStack GUIStack;
        /// <summary>
        /// Child form that shows the fetched settings and validates edits through Check. It is
        /// added to contentPanel only after the fetch returns a JToken.
        /// </summary>
        [AppResource("ETHAPageControl")] public ETHAPageControl PageControl;
        #endregion
        #region 日志
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion
        #region 成员变量
        /// <summary>
        /// Set while an OK click is being handled, so that a nested click arriving during that time
        /// returns at once. It is cleared after OnOKButtonClicked returns.
        /// </summary>
        private bool ShieldEvent;
        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public CI610ETHAPageControl()
        {
            InitializeComponent();
        }
        #endregion
        #region IAppUI 接口实现
        #region IAppUIRender 接口实现
        public void RenderUI()
        {
            if(!(Tag is JToken rawInputJToken))
            {
                return;
            }
            string ipAddress = rawInputJToken.Value<string>("IPAddress");
            if(string.IsNullOrEmpty(ipAddress))
            {
                return;
            }
            // Copied to locals so the worker thread keeps its own references even if CloseUI nulls
            // the fields meanwhile.
            var serverClient = ServerClient;
            var guiStack = GUIStack;
            new Thread(()=>
            {
                log.Debug("调用远程任务模块获取设备网络端口");
                JToken ethJToken = null;
                serverClient.CreateRequest("/Remoter/CI610/GetETH", ipAddress)
                    .Success((_ethObject) =>
                    {
                        log.Debug("远程任务模块成功获取设备网络端口");
                        ethJToken = _ethObject as JToken;
                    }).Error((Exception ex) =>
                    {
                        log.Error(ex, "远程任务模块未能成功获取设备网络端口");
                    })
                    .Request();

                // ethJToken is read right after Request returns, so the page stays empty unless
                // the Success callback has stored a JToken by then. An error, or a result that is
                // not a JToken, leaves nothing shown.
                if(ethJToken is null)
                {
                    return;
                }
                // Control changes must run on the UI thread, so this work is posted through the
                // root GUI's BeginInvoke. Layout is suspended while the child is filled, docked
                // and added, then resumed once.
                guiStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                        {
                            /* 设置 ETHAPageControl */
                            contentPanel.SuspendLayout();
                            PageControl.Tag = ethJToken;
                            PageControl.RenderUI();
                            PageControl.Dock = DockStyle.Fill;
                            PageControl.Margin = new Padding(){All = 0};
                            contentPanel.Controls.Add(PageControl);
                            contentPanel.ResumeLayout(true);
                        }));
            }).Start();
        }
        #endregion
        #region IAppUICloser 接口实现
        public void CloseUI()
        {
            ServerClient = null;
            GUIStack = null;
        }
        #endregion
        #endregion
        #region 窗体事件
        private void okBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }
            ShieldEvent = true;
            OnOKButtonClicked();
            ShieldEvent = false;
        }
        #endregion
        #region 内部函数
        private bool OnOKButtonClicked()
        {
            /* 检查输入项目 */
            if(!(Tag is JToken rawInputJToken))
            {
                return false;
            }
            string ipAddress = rawInputJToken.Value<string>("IPAddress");
            if(string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }
            // Check shows its own message box and returns null when a field is empty or malformed;
            // in that case nothing is sent.
            var updateETHParam = PageControl.Check();
            if(updateETHParam == null)
            {
                return false;
            }
            var updateETHParam2 = new JObject();
            updateETHParam2["IPAddress"] = ipAddress;
            updateETHParam2["ETH"] = updateETHParam;

            /* 修改网络端口信息 */
            new Thread(()=>
            {
                log.Error("调用远程任务模块修改网络端口");
                ServerClient.CreateRequest(  "/Remoter/CI610/UpdateETH", updateETHParam2)
                    .Success((_) =>
                    {
                        log.Debug("远程任务模块成功修改网络端口");
                    }).Error((Exception ex) =>
                    {
                        log.Error(ex, "远程任务模块未能成功修改网络端口");
                    })
                    .Request();
            }).Start();
            // True means the update request was started, not that the device accepted it; the
            // outcome is only logged.
            return true;
        }
        #region 组件初始化
        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on explicit disposal, while the base call
            // runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// 组件初始化
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CI610ETHAPageControl));
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.topTLP = new System.Windows.Forms.TableLayoutPanel();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.okBtn = new System.Windows.Forms.Button();
            this.centerTLP.SuspendLayout();
            this.topTLP.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.SuspendLayout();
            // centerTLP
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.topTLP, 0, 0);
            this.centerTLP.Controls.Add(this.buttonTLP, 0, 1);
            this.centerTLP.Name = "centerTLP";
            // topTLP
            resources.ApplyResources(this.topTLP, "topTLP");
            this.topTLP.Controls.Add(this.contentPanel, 1, 1);
            this.topTLP.Name = "topTLP";
            // contentPanel
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // buttonTLP
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.okBtn, 1, 0);
            this.buttonTLP.Name = "buttonTLP";
            // okBtn
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // CI610ETHAPageControl
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "CI610ETHAPageControl";
            this.centerTLP.ResumeLayout(false);
            this.topTLP.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
