/*
 * Forwards each I/O group operation, with its argument unchanged, to the data-link group service.
 * On each call it chooses between a direct call and RootGUI.Invoke by comparing the current
 * managed thread id with GUIStack.GUIThreadId. Because Invoke waits, every method returns only
 * after the data-link work has finished, and GetGroup returns exactly the token that work
 * produced. No checks happen here beyond the thread comparison.
 */
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Threading;
using TorvoLin;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static TorvoLin.TAppManager;

namespace PelmeDor.Common.TRSM.Service.Impl
{
    /// <summary>
    /// Routes every I/O group call to the GUI thread, which the data-link service requires for its
    /// SYRITIALib calls.
    /// </summary>
    [AppService(Name = "TransportTRSMIOGroupService", Type = typeof(ITransportTRSMIOGroupService))]
    public class TransportTRSMIOGroupServiceImpl : ITransportTRSMIOGroupService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("DataLinkTRSMIOGroupService")]
        public IDataLinkTRSMIOGroupService GroupService;

        public void AddGroup(JToken param)
        {
            log.Debug("添加内存配置...");
            Int32 current_thread_id = Thread.CurrentThread.ManagedThreadId;
            if (current_thread_id != GUIStack.GUIThreadId)
            {
                // The calling thread waits here until the GUI thread has run the call, so the GUI
                // thread must be free to process it; an exception thrown by the call surfaces
                // here.
                GUIStack.RootGUI.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    GroupService.AddGroup(param);
                }));
            }
            else
            {
                // Called directly when already on the GUI thread, with the same argument.
                GroupService.AddGroup(param);
            }
            log.Debug("添加完成");
        }

        public void UpdateGroup(JToken param)
        {
            log.Debug("修改内存配置...");
            Int32 current_thread_id = Thread.CurrentThread.ManagedThreadId;
            if (current_thread_id != GUIStack.GUIThreadId)
            {
                GUIStack.RootGUI.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    GroupService.UpdateGroup(param);
                }));
            }
            else
            {
                GroupService.UpdateGroup(param);
            }
            log.Debug("修改完成");
        }

        public void DeleteGroup(String param)
        {
            log.Debug("删除内存配置...");
            Int32 current_thread_id = Thread.CurrentThread.ManagedThreadId;
            if (current_thread_id != GUIStack.GUIThreadId)
            {
                GUIStack.RootGUI.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    GroupService.DeleteGroup(param);
                }));
            }
            else
            {
                GroupService.DeleteGroup(param);
            }
            log.Debug("删除完成");
        }

        public void DeleteGroupList()
        {
            log.Debug("删除内存配置列表...");
            Int32 current_thread_id = Thread.CurrentThread.ManagedThreadId;
            if (current_thread_id != GUIStack.GUIThreadId)
            {
                GUIStack.RootGUI.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    GroupService.DeleteGroupList();
                }));
            }
            else
            {
                GroupService.DeleteGroupList();
            }
            log.Debug("删除完成");
        }

        public JToken GetGroup(String param)
        {
            log.Debug("获取内存配置...");
            // Stays null unless the data-link call returns a token; the lambda assigns it on the
            // GUI thread before Invoke returns.
            JToken groupJToken = null;
            Int32 current_thread_id = Thread.CurrentThread.ManagedThreadId;
            if (current_thread_id != GUIStack.GUIThreadId)
            {
                GUIStack.RootGUI.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    groupJToken = GroupService.GetGroup(param);
                }));
            }
            else
            {
                groupJToken = GroupService.GetGroup(param);
            }
            log.Debug("获取完成");
            return groupJToken;
        }
    }
}
