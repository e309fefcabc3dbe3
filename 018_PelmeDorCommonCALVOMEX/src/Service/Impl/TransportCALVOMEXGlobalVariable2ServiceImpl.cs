/*
 * Resolves global variables through the transport variable service: an id from a JSON parameter,
 * or a variable token by id or by name. Every lookup runs on the GUI thread, marshaled
 * synchronously through RootGUI.Invoke from other threads or run inline on the GUI thread. There
 * is no flag check and no DoEvents step. Each result is passed back as the service returns it.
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
    [AppService(Name = "TransportCALVOMEXGlobalVariable2Service", Type = typeof(ITransportCALVOMEXGlobalVariable2Service))]
    public class TransportCALVOMEXGlobalVariable2ServiceImpl : ITransportCALVOMEXGlobalVariable2Service
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("TransportCALVOMEXGlobalVariableService")]
        public ITransportCALVOMEXGlobalVariableService VariableService;

        public int GetVariableId(JToken param)
        {
            log.Debug("根据名称获取变量ID...");
            // Stays 0 only if the service itself returns 0; the delegate always assigns it before
            // Invoke returns.
            int variableId = 0;
            int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            if (threadId != GUIStack.GUIThreadId)
            {
                GUIStack.RootGUI.Invoke((MethodInvoker)delegate
                {
                    variableId = VariableService.GetVariableId(param);
                });
            }
            else
            {
                variableId = VariableService.GetVariableId(param);
            }
            log.Debug("获取完成");
            return variableId;
        }

        /// <summary>
        /// The integer id is captured by the delegate as it stands, and the returned token may be
        /// null if the service finds nothing.
        /// </summary>
        public JToken GetVariableById(int param)
        {
            log.Debug("根据ID获取全局变量...");
            JToken variableJToken = null;
            int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            if (threadId != GUIStack.GUIThreadId)
            {
                GUIStack.RootGUI.Invoke((MethodInvoker)delegate
                {
                    variableJToken = VariableService.GetVariableById(param);
                });
            }
            else
            {
                variableJToken = VariableService.GetVariableById(param);
            }
            log.Debug("获取完成");
            return variableJToken;
        }

        /// <summary>
        /// Differs from GetVariableById only in its key: the name string is forwarded unchanged,
        /// and the token comes back through the same Invoke-or-inline routine.
        /// </summary>
        public JToken GetVariableByName(string param)
        {
            log.Debug("根据名称获取全局变量...");
            JToken variableJToken = null;
            int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            if (threadId != GUIStack.GUIThreadId)
            {
                GUIStack.RootGUI.Invoke((MethodInvoker)delegate
                {
                    variableJToken = VariableService.GetVariableByName(param);
                });
            }
            else
            {
                variableJToken = VariableService.GetVariableByName(param);
            }
            log.Debug("获取完成");
            return variableJToken;
        }
    }
}
