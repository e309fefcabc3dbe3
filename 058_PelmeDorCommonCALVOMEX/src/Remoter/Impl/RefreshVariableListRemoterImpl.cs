/*
 * Runs the business refresh of the global variable table inside a task instance that shows a
 * waiting form. RefreshVariableList builds the task from a UI worker and a main worker, starts it,
 * then takes the task lock. While holding the lock it points the shared LoggerGUI proxy at the
 * form, sends /Business/CALVOMEX/RefreshVariableList over the event bus, disconnects the proxy and
 * sets the task status to Stop. When no lock is returned, the task is shut down instead.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.CALVOMEX.Remoter.Impl
{
    /// <summary>
    /// 全局变量远程服务实现
    /// </summary>
    [AppService(Name = "RefreshVariableListRemoter", Type = typeof(IRefreshVariableListRemoter))]
    public class RefreshVariableListRemoterImpl : IRefreshVariableListRemoter
    {
        #region 作业

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// Logger GUI
        /// </summary>
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        #endregion
        #region 日志器

        /// <summary>
        /// 日志器对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #endregion
        #region 操作

        /// <summary>
        /// 刷新全局变量表
        /// </summary>
        public void RefreshVariableList()
        {
            log.Debug("刷新全局变量表...");
            //创建作业实例
            ITTInstance taskInstance = new TTInstanceImpl();
            //添加作业界面
            ITTUIWorker taskUIWorker = new TTUIWorkerImpl();
            // The factory is a deferred lambda, so the waiting form is made when the task
            // framework asks for its UI, not at this line.
            taskUIWorker.OnCreateUI = () =>
            {
                return new Actuator.RefreshVariableListTaskRunPage();
            };
            taskInstance.AddObject(taskUIWorker);
            //添加作业主机
            ITTMainWorker taskMainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(taskMainWorker);
            //启动作业实例
            taskInstance.Run();
            //获取作业锁
            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            if (taskLock != null)
            {
                // LoggerGUI is an injected shared proxy; it is attached to the task's form before
                // the request and set back to null afterwards, both inside the lock.
                lock (taskLock)
                {
                    //获取日志界面
                    ILoggerGUI loggerGUI = TTUIHelper.GetTaskUI<ILoggerGUI>(taskInstance);
                    //连接日志界面
                    LoggerGUI.LoggerGUI = loggerGUI;
                    //调用业务模块刷新全局变量表
                    log.Debug("调用业务模块刷新全局变量表");
                    ServerClient.CreateRequest("/Business/CALVOMEX/RefreshVariableList", null)
                        .Success((output) =>
                        {
                            log.Debug("业务模块成功刷新全局变量表");
                        })
                        .Error((error) =>
                        {
                            log.Error(error, "业务模块未能成功刷新全局变量表");
                        })
                        .Request();
                    //断开日志界面
                    LoggerGUI.LoggerGUI = null;
                    //作业已完成，即可关闭
                    taskInstance.UpdateStatus("Stop");
                }
            }
            else
            {
                // Without a task lock the task is shut down and the business refresh is not
                // requested at all.
                taskInstance.Shutdown();
            }
            log.Debug("刷新完成");
        }

        #endregion
    }
}
