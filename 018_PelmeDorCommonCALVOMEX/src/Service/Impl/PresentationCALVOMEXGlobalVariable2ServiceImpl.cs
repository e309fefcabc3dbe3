/*
 * Refreshes the global variable list through the presentation variable service when ServiceEnable
 * is set. The call runs on the GUI thread, either marshaled synchronously through RootGUI.Invoke
 * or run inline. There is no DoEvents step here, unlike the data-link services. With the flag off
 * the method returns null without calling the service.
 */
using System;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.CALVOMEX.Service;
using TorvoLin;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    [AppService(Name = "PresentationCALVOMEXGlobalVariable2Service", Type = typeof(IPresentationCALVOMEXGlobalVariable2Service))]
    public class PresentationCALVOMEXGlobalVariable2ServiceImpl : IPresentationCALVOMEXGlobalVariable2Service
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("CALVOMEXConfiguration")]
        public ITGVMConfiguration Config;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("PresentationCALVOMEXGlobalVariableService")]
        public IPresentationCALVOMEXGlobalVariableService VariableService;

        public JToken RefreshVariableList(JArray param)
        {
            log.Debug("刷新全局变量列表...");
            // Stays null when the flag is off, so callers must handle a null result as well as
            // whatever the service returns.
            JToken resultJToken = null;
            if (Config.ServiceEnable)
            {
                int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
                if (threadId != GUIStack.GUIThreadId)
                {
                    // The result is assigned inside the delegate; Invoke returns only after it
                    // runs, so the value is ready by the return below.
                    GUIStack.RootGUI.Invoke((MethodInvoker)delegate
                    {
                        resultJToken = VariableService.RefreshVariableList(param);
                    });
                }
                else
                {
                    resultJToken = VariableService.RefreshVariableList(param);
                }
            }
            log.Debug("刷新完成");
            return resultJToken;
        }
    }
}
