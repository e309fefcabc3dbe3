/*
 * Runs a refresh of the global variable list as a UI-backed task and forwards the refresh to a
 * business endpoint through the event server client. Each of the three methods follows the same
 * order: build a task with a UI worker and a main worker, run it, fetch the task's lock, point the
 * shared LoggerGUI proxy at the task's UI, send one request, then clear the proxy and set the
 * task's status to "Stop". The methods differ in the endpoint path and in the payload they send.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.CALVOMEX.Actuator;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.CALVOMEX.Actuator.Impl
{
    [AppService(Name = "CALVOMEXGlobalVariable4Actuator", Type = typeof(ITGVMGlobalVariable4Actuator))]
    public class CALVOMEXGlobalVariable4ActuatorImpl : ITGVMGlobalVariable4Actuator
    {
        /// <summary>
        /// A single static logger is shared by every instance and records progress and request
        /// failures.
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void RefreshVariableList()
        {
            log.Debug("刷新全局变量表...");
            // A new task is built on every call, so separate refreshes do not share task, UI or
            // lock objects.
            ITTInstance task = new TTInstanceImpl();
            {
                ITTUIWorker uiWorker = new TTUIWorkerImpl();
                // OnCreateUI stores a factory, so the run page is created only when the UI worker
                // invokes it, not at this point.
                uiWorker.OnCreateUI = () => new RefreshVariableListTaskRunPage();
                task.AddObject(uiWorker);
            }
            task.AddObject(new TTMainWorkerImpl());
            task.Run();
            // The lock is looked up only after Run. When none is found, the task is shut down and
            // the method returns before the request is sent, so the proxy is never touched and the
            // closing "刷新完成" line is not logged.
            object lockObj = TTLockHelper.GetTaskLock(task);
            if (lockObj == null)
            {
                task.Shutdown();
                return;
            }
            // Holding the task lock covers the UI lookup, the proxy assignment, the request and
            // the status change, so other code that locks the same object cannot run between them.
            lock (lockObj)
            {
                ILoggerGUI taskUI = TTUIHelper.GetTaskUI<ILoggerGUI>(task);
                // The shared proxy is pointed at this task's UI only for the time the request is
                // made.
                LoggerGUI.LoggerGUI = taskUI;
                log.Debug("调用业务模块刷新全局变量表");
                // The full refresh sends no payload. Success and failure are only logged, and a
                // failed request does not stop the cleanup that follows.
                ServerClient.CreateRequest("/Business/CALVOMEX/RefreshVariableList", null)
                    .Success((_) =>
                    {
                        log.Debug("业务模块成功刷新全局变量表");
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功刷新全局变量表");
                    })
                    .Request();
                // The proxy is reset to null before the task is stopped, so it no longer refers to
                // this task's UI afterwards.
                LoggerGUI.LoggerGUI = null;
                task.UpdateStatus("Stop");
            }
            log.Debug("刷新完成");
        }

        public void RefreshVariableListByGroupId(string param)
        {
            log.Debug("刷新全局变量表...");
            ITTInstance task = new TTInstanceImpl();
            {
                ITTUIWorker uiWorker = new TTUIWorkerImpl();
                uiWorker.OnCreateUI = () => new RefreshVariableListTaskRunPage();
                task.AddObject(uiWorker);
            }
            task.AddObject(new TTMainWorkerImpl());
            task.Run();
            object lockObj = TTLockHelper.GetTaskLock(task);
            if (lockObj == null)
            {
                task.Shutdown();
                return;
            }
            ILoggerGUI taskUI = TTUIHelper.GetTaskUI<ILoggerGUI>(task);
            LoggerGUI.LoggerGUI = taskUI;
            log.Debug("调用业务模块刷新全局变量表");
            // The group id string is passed unchanged as the request payload.
            ServerClient.CreateRequest("/Business/CALVOMEX/RefreshVariableListByGroupId", param)
                .Success((_) =>
                {
                    log.Debug("业务模块成功刷新全局变量表");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "业务模块未能成功刷新全局变量表");
                })
                .Request();
            LoggerGUI.LoggerGUI = null;
            task.UpdateStatus("Stop");
            log.Debug("刷新完成");
        }

        public void RefreshVariableListByGroupIdList(JArray param)
        {
            log.Debug("刷新全局变量表...");
            ITTInstance task = new TTInstanceImpl();
            {
                ITTUIWorker uiWorker = new TTUIWorkerImpl();
                uiWorker.OnCreateUI = () => new RefreshVariableListTaskRunPage();
                task.AddObject(uiWorker);
            }
            task.AddObject(new TTMainWorkerImpl());
            task.Run();
            object lockObj = TTLockHelper.GetTaskLock(task);
            if (lockObj == null)
            {
                task.Shutdown();
                return;
            }
            lock (lockObj)
            {
                ILoggerGUI taskUI = TTUIHelper.GetTaskUI<ILoggerGUI>(task);
                LoggerGUI.LoggerGUI = taskUI;
                log.Debug("调用业务模块刷新全局变量表");
                // The JArray of group ids is passed unchanged as the request payload.
                ServerClient.CreateRequest("/Business/CALVOMEX/RefreshVariableListByGroupIdList", param)
                    .Success((_) =>
                    {
                        log.Debug("业务模块成功刷新全局变量表");
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功刷新全局变量表");
                    })
                    .Request();
                LoggerGUI.LoggerGUI = null;
                task.UpdateStatus("Stop");
            }
            log.Debug("刷新完成");
        }
    }
}
