/*
 * Looks up global variable groups by name through the transport group service, running each lookup
 * on the GUI thread. A call from another thread goes through RootGUI.Invoke and waits for the
 * result; a call on the GUI thread runs inline. The ServiceEnable flag is not consulted, so the
 * lookups run whatever its value. Results pass back unchanged, including null.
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
    [AppService(Name = "TransportCALVOMEXGlobalGroup2Service", Type = typeof(ITransportCALVOMEXGlobalGroup2Service))]
    public class TransportCALVOMEXGlobalGroup2ServiceImpl : ITransportCALVOMEXGlobalGroup2Service
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("CALVOMEXConfiguration")]
        public ITGVMConfiguration Config;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("TransportCALVOMEXGlobalGroupService")]
        public ITransportCALVOMEXGlobalGroupService GroupService;

        public JToken GetGroupByName(string param)
        {
            log.Debug("根据名称获取全局变量分组...");
            // Assigned inside the delegate, which Invoke runs to completion before returning, so
            // the value read below is already the service's result.
            JToken groupJToken = null;
            int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            if (threadId != GUIStack.GUIThreadId)
            {
                GUIStack.RootGUI.Invoke((MethodInvoker)delegate
                {
                    groupJToken = GroupService.GetGroupByName(param);
                });
            }
            else
            {
                groupJToken = GroupService.GetGroupByName(param);
            }
            log.Debug("获取完成");
            return groupJToken;
        }

        /// <summary>
        /// Follows the same thread routine as GetGroupByName but returns the array result, which
        /// may be null or empty exactly as the service gives it.
        /// </summary>
        public JArray GetGroupListByName(string param)
        {
            log.Debug("根据名称获取全局变量分组列表...");
            JArray groupJArray = null;
            int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            if (threadId != GUIStack.GUIThreadId)
            {
                GUIStack.RootGUI.Invoke((MethodInvoker)delegate
                {
                    groupJArray = GroupService.GetGroupListByName(param);
                });
            }
            else
            {
                groupJArray = GroupService.GetGroupListByName(param);
            }
            log.Debug("获取完成");
            return groupJArray;
        }
    }
}
