/*
 * Routes global variable add, update and delete either to the data-link variable service or, when
 * the ServiceEnable flag is off, to a plain id lookup. With the flag on, every call runs on the
 * GUI thread: it is marshaled synchronously through RootGUI.Invoke from other threads and runs
 * inline on the GUI thread itself, with Application.DoEvents called before the service call in
 * both cases. With the flag off, add and update do not change anything and return the id that the
 * transport service resolves from the same JSON. Delete simply does nothing in that case.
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
    [AppService(Name = "DataLinkCALVOMEXGlobalVariable2Service", Type = typeof(IDataLinkCALVOMEXGlobalVariable2Service))]
    public class DataLinkCALVOMEXGlobalVariable2ServiceImpl : IDataLinkCALVOMEXGlobalVariable2Service
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("CALVOMEXConfiguration")]
        public ITGVMConfiguration Config;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("DataLinkCALVOMEXGlobalVariableService")]
        public IDataLinkCALVOMEXGlobalVariableService DataLinkVariableService;

        [AppResource("TransportCALVOMEXGlobalVariableService")]
        public ITransportCALVOMEXGlobalVariableService TransportVariableService;

        public int AddVariable(JToken param)
        {
            log.Debug("添加全局变量...");
            // Captured by the Invoke delegate. Because Invoke waits for the delegate to finish,
            // the id is assigned before the return below reads it.
            int variableId = 0;
            if (Config.ServiceEnable)
            {
                int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
                if (threadId != GUIStack.GUIThreadId)
                {
                    GUIStack.RootGUI.Invoke((MethodInvoker)delegate
                    {
                        Application.DoEvents();
                        variableId = DataLinkVariableService.AddVariable(param);
                    });
                }
                else
                {
                    Application.DoEvents();
                    variableId = DataLinkVariableService.AddVariable(param);
                }
            }
            else
            {
                // No marshaling on this path: DoEvents and the id lookup both run on whichever
                // thread made the call.
                Application.DoEvents();
                variableId = TransportVariableService.GetVariableId(param);
            }
            log.Debug("添加完成");
            return variableId;
        }

        public int UpdateVariable(JToken param)
        {
            log.Debug("修改全局变量...");
            // Updated the same way as in AddVariable, including the id lookup fallback when the
            // flag is off.
            int variableId = 0;
            if (Config.ServiceEnable)
            {
                int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
                if (threadId != GUIStack.GUIThreadId)
                {
                    GUIStack.RootGUI.Invoke((MethodInvoker)delegate
                    {
                        Application.DoEvents();
                        variableId = DataLinkVariableService.UpdateVariable(param);
                    });
                }
                else
                {
                    Application.DoEvents();
                    variableId = DataLinkVariableService.UpdateVariable(param);
                }
            }
            else
            {
                Application.DoEvents();
                variableId = TransportVariableService.GetVariableId(param);
            }
            log.Debug("修改完成");
            return variableId;
        }

        /// <summary>
        /// Has no fallback branch: with the flag off, the variable is left in place and only the
        /// log lines are written.
        /// </summary>
        public void DeleteVariable(JToken param)
        {
            log.Debug("删除全局变量...");
            if (Config.ServiceEnable)
            {
                int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
                if (threadId != GUIStack.GUIThreadId)
                {
                    GUIStack.RootGUI.Invoke((MethodInvoker)delegate
                    {
                        Application.DoEvents();
                        DataLinkVariableService.DeleteVariable(param);
                    });
                }
                else
                {
                    Application.DoEvents();
                    DataLinkVariableService.DeleteVariable(param);
                }
            }
            log.Debug("删除完成");
            return;
        }
    }
}
