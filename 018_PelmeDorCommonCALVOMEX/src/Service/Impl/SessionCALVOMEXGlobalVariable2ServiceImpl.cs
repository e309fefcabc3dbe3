/*
 * Fetches the user-defined global variable list from the session variable service, running the
 * call on the GUI thread. From other threads it goes synchronously through RootGUI.Invoke; on the
 * GUI thread it runs inline. There is no ServiceEnable check, so the fetch happens on every call.
 * Empty results are turned into null before they are returned.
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
    [AppService(Name = "SessionCALVOMEXGlobalVariable2Service", Type = typeof(ISessionCALVOMEXGlobalVariable2Service))]
    public class SessionCALVOMEXGlobalVariable2ServiceImpl : ISessionCALVOMEXGlobalVariable2Service
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("SessionCALVOMEXGlobalVariableService")]
        public ISessionCALVOMEXGlobalVariableService VariableService;

        public JArray GetVariableList()
        {
            log.Debug("获取用户自定义的全局变量列表...");
            JArray variableJArray = null;
            int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            if (threadId != GUIStack.GUIThreadId)
            {
                GUIStack.RootGUI.Invoke((MethodInvoker)delegate
                {
                    // Captured by the delegate and set before Invoke returns, because Invoke waits
                    // for the GUI thread to run it.
                    variableJArray = VariableService.GetVariableList();
                });
            }
            else
            {
                variableJArray = VariableService.GetVariableList();
            }
            log.Debug("获取完成");
            // A null list and a list with zero entries both yield null, so callers see a single
            // "no variables" value.
            if (variableJArray != null && variableJArray.Count > 0)
            {
                return variableJArray;
            }
            else
            {
                return null;
            }
        }
    }
}
