/*
 * Carries global variable group edits into the underlying group service, but only when the
 * configuration's ServiceEnable flag is set; with the flag off, add, update, delete and clear only
 * write their log lines and return. Each enabled edit must run on the GUI thread. A call from
 * another thread is sent through RootGUI.Invoke, which blocks the caller until the work finishes;
 * a call already on the GUI thread runs inline. In both paths Application.DoEvents pumps pending
 * window messages immediately before the group service call. The pre-delete check skips both the
 * flag and the thread switch.
 */
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.CALVOMEX.Service;
using TorvoLin;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    [AppService(Name = "DataLinkCALVOMEXGlobalGroup2Service", Type = typeof(IDataLinkCALVOMEXGlobalGroup2Service))]
    public class DataLinkCALVOMEXGlobalGroup2ServiceImpl : IDataLinkCALVOMEXGlobalGroup2Service
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Read at the start of every edit call; its ServiceEnable value decides whether anything
        /// is changed.
        /// </summary>
        [AppResource("CALVOMEXConfiguration")]
        public ITGVMConfiguration Config;

        /// <summary>
        /// Supplies the GUI thread id that is compared with the current thread, and the root
        /// control whose Invoke carries work onto that thread.
        /// </summary>
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// The service that does the actual group changes; this class only gates and marshals calls
        /// to it.
        /// </summary>
        [AppResource("DataLinkCALVOMEXGlobalGroupService")]
        public IDataLinkCALVOMEXGlobalGroupService GroupService;
        public void AddGroup(JToken param)
        {
            log.Debug("添加全局变量分组...");
            if (Config.ServiceEnable)
            {
                int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
                // For example, a request on managed thread 7 while GUIThreadId is 1 takes the
                // Invoke path, whereas a call on thread 1 runs directly.
                if (threadId != GUIStack.GUIThreadId)
                {
                    // Invoke is synchronous, so the completion log below is written only after the
                    // group service returns, and an exception thrown inside the delegate surfaces
                    // here in the caller.
                    GUIStack.RootGUI.Invoke((MethodInvoker)delegate
                    {
                        Application.DoEvents();
                        GroupService.AddGroup(param);
                    });
                }
                else
                {
                    Application.DoEvents();
                    GroupService.AddGroup(param);
                }
            }
            // Also logged when the flag is off and no group was added.
            log.Debug("添加完成");
            return;
        }

        /// <summary>
        /// Uses the same flag gate, thread check and DoEvents step as AddGroup, but calls
        /// UpdateGroup.
        /// </summary>
        public void UpdateGroup(JToken param)
        {
            log.Debug("修改全局变量分组...");
            if (Config.ServiceEnable)
            {
                int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
                if (threadId != GUIStack.GUIThreadId)
                {
                    GUIStack.RootGUI.Invoke((MethodInvoker)delegate
                    {
                        Application.DoEvents();
                        GroupService.UpdateGroup(param);
                    });
                }
                else
                {
                    Application.DoEvents();
                    GroupService.UpdateGroup(param);
                }
            }
            log.Debug("修改完成");
            return;
        }

        /// <summary>
        /// Runs on the calling thread whatever the flag says, and returns the group service's
        /// boolean unchanged.
        /// </summary>
        public bool BeforeDeleteGroupJudge()
        {
            log.Debug("删除变量分组之前判断是否可行...");
            return GroupService.BeforeDeleteGroupJudge();
        }

        /// <summary>
        /// Uses the same gate and marshaling as AddGroup; with the flag off nothing is deleted, yet
        /// "done" is still logged.
        /// </summary>
        public void DeleteGroup(JToken param)
        {
            log.Debug("删除全局变量分组...");
            if (Config.ServiceEnable)
            {
                int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
                if (threadId != GUIStack.GUIThreadId)
                {
                    GUIStack.RootGUI.Invoke((MethodInvoker)delegate
                    {
                        Application.DoEvents();
                        GroupService.DeleteGroup(param);
                    });
                }
                else
                {
                    Application.DoEvents();
                    GroupService.DeleteGroup(param);
                }
            }
            log.Debug("删除完成");
            return;
        }

        /// <summary>
        /// Uses the same gate and marshaling as AddGroup, forwarding the parameter to ClearGroup.
        /// </summary>
        public void ClearGroup(JToken param)
        {
            log.Debug("清空全局变量分组...");
            if (Config.ServiceEnable)
            {
                int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
                if (threadId != GUIStack.GUIThreadId)
                {
                    GUIStack.RootGUI.Invoke((MethodInvoker)delegate
                    {
                        Application.DoEvents();
                        GroupService.ClearGroup(param);
                    });
                }
                else
                {
                    Application.DoEvents();
                    GroupService.ClearGroup(param);
                }
            }
            log.Debug("清空完成");
            return;
        }
    }
}
