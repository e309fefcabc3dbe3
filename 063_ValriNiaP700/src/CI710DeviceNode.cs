/*
 * Shows a CI710 device's details when its node is double-clicked. A new thread asks the event
 * server for the device at "/Remote/CI710/GetDevice", sending the node's Tag. If a JToken comes
 * back, it is stored in the Tag of the CI710InformationForm bean, and the UI thread shows that
 * form modally over the top of the GUI stack. The three public fields are filled through
 * AppResource injection; the GUIStack one is injected by that bean name.
 */
using System;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using NLog;
using Newtonsoft.Json.Linq;
using System.Threading;

namespace ValriNia.P700
{
    /// <summary>
    /// CI710设备图标类。
    /// </summary>
    [AppUIAttribute(
       Names = new string[] { "CI710DeviceNode", "CI710DeviceItem" },
       Types = new Type[] { typeof(CI710DeviceNode) }
       )]
    public class CI710DeviceNode : BaseTDN, ITDN
    {
        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        public override void OnDoubleClick()
        {
            // The thread lambda captures these locals, not the fields, so it works with the
            // references that were set when the double-click happened.
            IAppSession appSession = AppSession;
            IEventServerClient serverClient = ServerClient;
            TorvoLin.IGUIStack guiStack = GUIStack;
            new Thread(() =>
            {
                //调用远程任务模块获取CI710设备
                log.Debug("调用远程任务模块获取CI710设备");
                // Stays null, and no form is shown, unless the Success callback has stored a
                // JToken before the check below. An Error callback, or a result that is not a
                // JToken, leaves it null.
                JToken deviceJToken = null;
                serverClient.CreateRequest("/Remote/CI710/GetDevice", Tag).Success((object deviceObject) =>
                {
                    log.Debug("远程任务模块成功获取CI710设备");

                    deviceJToken = deviceObject as JToken;
                }).Error((Exception ex) =>
                {
                    log.Error(ex, "远程任务模块未能成功获取CI710设备");
                }).Request();
                if (deviceJToken != null)
                {
                    //初始化设备信息窗体
                    CI710InformationForm form = appSession.GetAppBean("CI710InformationForm").GetValue<CI710InformationForm>();
                    form.Tag = deviceJToken;

                    //显示设备信息窗体
                    guiStack.RootGUI.BeginInvoke(new MethodInvoker(
                        () =>
                        {
                            // ShowDialog blocks this queued UI callback until the form is closed,
                            // so CloseUI runs only after the user dismisses it.
                            form.ShowDialog(guiStack.Peek());
                            form.CloseUI();
                        }));
                }
            }).Start();
        }

        // Only the injected references are cleared; a fetch thread already running keeps its own
        // copies of these references.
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
