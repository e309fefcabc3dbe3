/*
 * Adds a batch of MBS variables by posting the JSON parameter to /Business/MBS/AddVariableList and
 * returns the reply as a JArray. A fresh task instance with a UI worker and a main worker is run
 * per call; the UI worker's page is an MBSVariableListAddTaskPage. Under the task lock, the shared
 * LoggerGUI proxy is aimed at the task's logger UI, the request is made, then the proxy is cleared
 * and the task stopped. With no lock, the task is shut down. An empty reply array is reported as
 * null.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Actuator.Impl
{
    /// <summary>
    /// MBS变量列表添加
    /// </summary>
    [AppService(Name = "MBSVariableListAddActuator", Type = typeof(IMBSVariableListAddActuator))]
    public class MBSVariableListAddActuatorImpl : IMBSVariableListAddActuator
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        /// <summary>
        /// 日志器GUI代理
        /// </summary>
        [AppResource("LoggerGUI")]
        public TorvoLin.ILoggerGUIProxy LoggerGUI;

        /// <summary>
        /// 添加变量列表
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JArray AddVariableList(JToken param)
        {
            log.Debug("添加MBS变量列表...");
            // Set only by the Success lambda; if that never runs, it stays null.
            JArray variableIdJArray = null;

            // 创建工作器
            ITTInstance taskInstance = new TTInstanceImpl();

            // 创建UI工作线程
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            // A factory delegate, not a page instance.
            uiWorker.OnCreateUI = () => { return new MBSVariableListAddTaskPage(); };
            taskInstance.AddObject(uiWorker);

            // 创建主工作线程
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            taskInstance.AddObject(mainWorker);

            // 开始工作
            taskInstance.Run();

            // When this is null, the request is skipped and the method ends up returning null.
            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            if (taskLock != null)
            {
                lock (taskLock)
                {
                    ILoggerGUI loggerGUI = TTUIHelper.GetTaskUI<ILoggerGUI>(taskInstance);
                    // The shared proxy follows this task's logger UI until it is nulled below.
                    LoggerGUI.LoggerGUI = loggerGUI;

                    log.Debug("调用业务模块添加MBS变量列表");

                    // 异步发布请求
                    ServerClient.CreateRequest("/Business/MBS/AddVariableList", param)
                        .Success(variableIdListObject =>
                        {
                            // 远端成功
                            log.Debug("业务模块成功添加MBS变量列表");
                            // The as operator makes any non-array reply null.
                            variableIdJArray = variableIdListObject as JArray;
                        })
                        .Error(ex =>
                        {
                            // 远端异常
                            // 未知问题，或者远端抛异常（如：400等）
                            log.Error(ex, "业务模块未能成功添加MBS变量列表");
                        })
                        .Request();

                    // Bypassed, along with the Stop, if Request throws.
                    LoggerGUI.LoggerGUI = null;

                    // 结束主工作线程
                    taskInstance.UpdateStatus("Stop");
                }
            }
            else
            {
                // 如果没有锁，则是已经已经被加入到了异步UI线程里（）,所以此时就不能说直接关闭工作器
                // 此时关闭工作器的工作，要交由异步UI线程里的后续步骤完成
                taskInstance.Shutdown();
            }

            log.Debug("添加完成");
            // Empty results are folded into null, so callers need only a null check: a reply of []
            // returns null, just like a failure, while ["a","b"] is returned as is.
            if (variableIdJArray != null && variableIdJArray.Count > 0)
            {
                return variableIdJArray;
            }
            else
            {
                return null;
            }
        }
    }
}
