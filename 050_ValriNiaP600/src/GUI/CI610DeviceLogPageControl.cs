/*
 * A page with a single button that fetches a CI610 device's log into a folder the user picks. On
 * click it reads the device IP from the control's Tag and shows a folder dialog owned by the top
 * window of GUIStack. It creates the folder if it is missing, then starts a new thread that sends
 * the folder and IP to "/Remoter/CI610/GetDeviceLog" through ServerClient. Both AppResource fields
 * must be set before a click, because the handler dereferences each of them; CloseUI sets them
 * back to null.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;

namespace ValriNia.P600.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "CI610DeviceLogPageControl", Type = typeof(CI610DeviceLogPageControl))]
    public partial class CI610DeviceLogPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        public void RenderUI()
        {
        
        }
        
        public void CloseUI()
        {
            this.ServerClient = null;
            this.GUIStack = null;
        }

        /// <summary>
        /// Set on entry to okBtn_Click and cleared at its end, so a Click raised while the modal
        /// dialog is open is ignored. It is cleared once the worker thread has started, not when
        /// the request ends, so a later click can start another request.
        /// </summary>
        private bool ShieldEvent = false;

        public CI610DeviceLogPageControl()
        {
            InitializeComponent();
        }
        
        private void okBtn_Click(object sender, EventArgs e)
        {
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                // Tag must hold a JToken with an "IPAddress" value; any other Tag makes the click
                // do nothing.
                if (this.Tag is JToken deviceDetailLib)
                {
                    string ipAddress = deviceDetailLib.Value<string>("IPAddress");
                    if (string.IsNullOrEmpty(ipAddress))
                    {
                        log.Error("无法获取设备的IP地址");
                    }
                    else
                    {
                        // GUIStack.Peek() supplies the owner window for the dialog; only OK
                        // continues, and Cancel ends the click silently.
                        DialogResult result = this.folderBrowserDialog.ShowDialog(this.GUIStack.Peek());
                        if (result == DialogResult.OK)
                        {
                            string directoryPath = this.folderBrowserDialog.SelectedPath;
                            // An empty selected path counts as not ready and no request is sent.
                            bool directoryReady = !string.IsNullOrEmpty(directoryPath);

                            if (directoryReady && !Directory.Exists(directoryPath))
                            {
                                try
                                {
                                    Directory.CreateDirectory(directoryPath);
                                }
                                catch (Exception ex)
                                {
                                    log.Error(ex, "无法创建目录: DirectoryPath: {0}", directoryPath);
                                    // A folder that cannot be created stops the request; the
                                    // failure only reaches the log.
                                    directoryReady = false;
                                }
                            }

                            if (directoryReady)
                            {
                                // directoryPath and ipAddress are locals captured by the lambda,
                                // so the thread uses the values chosen at this click.
                                new Thread(() =>
                                {
                                    log.Debug("调用远程任务模块获取设备日志");
                                    JToken argsLib = new JObject();
                                    argsLib["DirectoryPath"] = directoryPath;
                                    argsLib["IPAddress"] = ipAddress;
                                    // Both outcomes are only logged; nothing is reported back to
                                    // the page.
                                    this.ServerClient.CreateRequest("/Remoter/CI610/GetDeviceLog", argsLib)
                                        .Success(_ =>
                                        {
                                            log.Debug("远程任务模块成功获取设备日志");
                                        })
                                        .Error(ex =>
                                        {
                                            log.Error(ex, "远程任务模块未能成功获取设备日志");
                                        })
                                        .Request();
                                }).Start();
                            }
                        }
                    }
                }

                this.ShieldEvent = false;
            }
        }

    }
}
