/*
 * Shows a CM710 device's details when its node is double-clicked. A worker thread requests the
 * device from "/Remote/CM710/GetDevice" with the node's Tag as the argument. A JToken result
 * becomes the Tag of the CM710InformationForm bean, and BeginInvoke on the root GUI queues the
 * form to be shown modally on the UI thread, owned by the top of the GUI stack. AppSession,
 * ServerClient and GUIStack are supplied by AppResource injection before the node is used.
 */
#region Std. using
using System;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using NLog;
using Newtonsoft.Json.Linq;
using System.Threading;
#endregion

namespace ValriNia.P700
{
    /// <summary>
    /// CM710设备图标类
    /// </summary>
    [AppUIAttribute(
       Names = new string[] { "CM710DeviceNode", "CM710DeviceItem" },
       Types = new Type[] { typeof(CM710DeviceNode) }
       )]
    public class CM710DeviceNode : BaseTDN, ITDN
    {
        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        public override void OnDoubleClick()
        {
            // Captured as locals so the worker thread keeps the references that existed at the
            // double-click, whatever happens to the fields afterwards.
            IAppSession appSession = AppSession;
            IEventServerClient serverClient = ServerClient;
            TorvoLin.IGUIStack guiStack = GUIStack;
            new Thread(() =>
            {
                //调用远程任务模块获取CM710设备
                log.Debug("调用远程任务模块获取CM710设备");
                JToken deviceJToken = null;
                serverClient.CreateRequest("/Remote/CM710/GetDevice", Tag).Success((object deviceObject) =>
                {
                    log.Debug("远程任务模块成功获取CM710设备");

                    // The as cast turns any non-JToken result into null, which skips the form just
                    // as a failed request does.
                    deviceJToken = deviceObject as JToken;
                }).Error((Exception ex) =>
                {
                    log.Error(ex, "远程任务模块未能成功获取CM710设备");
                }).Request();
                if (deviceJToken != null)
                {
                    //初始化设备信息窗体
                    CM710InformationForm form = appSession.GetAppBean("CM710InformationForm").GetValue<CM710InformationForm>();
                    form.Tag = deviceJToken;

                    //显示设备信息窗体
                    guiStack.RootGUI.BeginInvoke(new MethodInvoker(
                        () =>
                        {
                            // The form is owned by whatever GUI is on top of the stack when this
                            // callback runs on the UI thread, not when the node was clicked.
                            form.ShowDialog(guiStack.Peek());
                            form.CloseUI();
                        }));
                }
            }).Start();
        }

        // Only the injected references are cleared; a fetch thread already running keeps its own
        // copies of them.
        public override void Dispose()
        {
            AppSession = null;
            ServerClient = null;
            GUIStack = null;
        }

        /// <summary>
        /// 日志组件
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
