/*
 * Tree node for a CM730 device. On double-click it fetches the device record from the server on a
 * background thread and shows it in a modal CM730InformationForm. The request sends the node's Tag
 * as its argument. The dialog is shown through RootGUI.BeginInvoke on the UI thread, owned by the
 * top GUI entry, and CloseUI is called once it closes. The three injected references are copied
 * into locals before the thread starts.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Threading;
using System.Windows.Forms;

namespace ValriNia.P700
{
    /// <summary>
    /// Registers two names, both mapping to this one node type.
    /// </summary>
    [AppUI(Names = new string[] { "CM730DeviceNode", "CM730DeviceItem" }, Types = new Type[] { typeof(CM730DeviceNode) })]
    public class CM730DeviceNode : BaseTDN
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        public override void OnDoubleClick()
        {
            IAppSession appSession = AppSession;
            IEventServerClient serverClient = ServerClient;
            TorvoLin.IGUIStack guiStack = GUIStack;
            // If the fetch fails it is logged, and if the result is not a JToken it is ignored;
            // either way no form opens.
            new Thread(() =>
            {
                log.Debug("调用远程任务模块获取CM730设备");
                JToken deviceJToken = null;
                serverClient
                    .CreateRequest("/Remote/CM730/GetDevice", Tag)
                    .Success((deviceObject) =>
                    {
                        log.Debug("远程任务模块成功获取CM730设备");
                        deviceJToken = deviceObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "远程任务模块未能成功获取CM730设备");
                    }).Request();
                if (deviceJToken != null)
                {
                    CM730InformationForm form = appSession.GetAppBean("CM730InformationForm").GetValue<CM730InformationForm>();
                    form.Tag = deviceJToken;
                    guiStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                    {
                        // ShowDialog blocks until the dialog closes, and only then does CloseUI
                        // run on the same form.
                        form.ShowDialog(guiStack.Peek());
                        form.CloseUI();
                    }));
                }
            }).Start();
        }

        // Only drops the injected references; a fetch thread already running keeps its own copies.
        public override void Dispose()
        {
            AppSession = null;
            ServerClient = null;
            GUIStack = null;
        }
    }
}
