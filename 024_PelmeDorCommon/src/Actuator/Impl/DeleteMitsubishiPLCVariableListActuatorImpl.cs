/*
 * Deletes a list of Mitsubishi PLC variables through one server call run inside a task instance
 * that has its own UI page. DeleteVariableList puts a UI worker and a main worker into the
 * instance, runs it and takes the task's lock. Inside the lock it routes the shared GUI logger
 * proxy to the task's view and sends the JArray parameter to the Mitsubishi DeleteVariableList
 * endpoint. It then clears the proxy and sets the task status to "Stop". The method is void, so
 * the result is recorded only in the log.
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

namespace PelmeDor.Common.Actuator.Impl;

/// <summary>
/// AppResource fields are set by injection, the named ones matched by name.
/// </summary>
[AppService(Name = "DeleteMitsubishiPLCVariableListActuator", Type = typeof(IDeleteMitsubishiPLCVariableListActuator))]
public class DeleteMitsubishiPLCVariableListActuatorImpl : IDeleteMitsubishiPLCVariableListActuator
{
    /// <summary>
    /// HTTP客户端（内部自加载和注入）
    /// </summary>
    [AppResource]
    public IEventServerClient ServerClient;
    /// <summary>
    /// GUI栈
    /// </summary>
    [AppResource("GUIStack")]
    public IGUIStack GUIStack;
    /// <summary>
    /// GUI日志模式
    /// </summary>
    [AppResource("LoggerGUI")]
    public ILoggerGUIProxy LoggerGUI;

    /// <summary>
    /// 日志模式
    /// </summary>
    private static Logger log = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// 删除三菱PLC变量列表
    /// </summary>
    public void DeleteVariableList(JArray param)
    {
        log.Debug("删除三菱PLC变量列表...");
        //============================================================
        // 任务实例
        //============================================================
        ITTInstance instance = new TTInstanceImpl();
        //============================================================
        // 创建任务的UI组件
        //============================================================
        ITTUIWorker ttUIWorker = new TTUIWorkerImpl();
        // This factory is only stored; the UI worker creates the page when it invokes it.
        ttUIWorker.OnCreateUI = () => new DeleteMitsubishiPLCVariableListAyncTaskPage();
        instance.AddObject(ttUIWorker);
        //============================================================
        // 创建任务的逻辑执行过程，缺省线程执行
        //============================================================
        ITTMainWorker mainWorker = new TTMainWorkerImpl();
        instance.AddObject(mainWorker);
        //============================================================
        // 执行任务
        //============================================================
        instance.Run();
        //============================================================
        // 等待完成
        //============================================================
        object taskLock = TTLockHelper.GetTaskLock(instance);
        // When no task lock is available, the task is shut down and the method returns without
        // sending the list.
        if (taskLock == null)
        {
            instance.Shutdown();
            return;
        }
        lock (taskLock)
        {
            ILoggerGUI logger = TTUIHelper.GetTaskUI<ILoggerGUI>(instance);
            // For the duration of the request, GUI log output goes to this task's view.
            LoggerGUI.LoggerGUI = logger;

            log.Debug("调用业务模块删除三菱PLC变量列表");

            ServerClient
                .CreateRequest("/Business/PLC/Mitsubishi/DeleteVariableList", param)
                .Success(_ =>
                {
                    log.Debug("业务模块成功删除三菱PLC变量列表");
                })
                .Error(ex =>
                {
                    // Failure is logged and not surfaced to the caller, since the method returns
                    // nothing.
                    log.Error(ex, "业务模块未能成功删除三菱PLC变量列表");
                })
                .Request();

            log.Debug("删除完成");

            // The proxy is cleared before the stop status is set, so it no longer points at this
            // task.
            LoggerGUI.LoggerGUI = null;

            instance.UpdateStatus("Stop");
        }
    }
}
