/*
 * Deletes a Mitsubishi PLC device through one server call run inside a task instance that has its
 * own UI page. DeleteDevice adds a UI worker and a main worker to the instance, runs it and takes
 * the task's lock. While holding the lock it routes the shared GUI logger proxy to the task's
 * view, sends the string parameter to the Mitsubishi DeleteDevice endpoint, clears the proxy and
 * sets the task status to "Stop". Nothing is returned, so success or failure shows only in the
 * log.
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
/// The AppResource fields are supplied by injection, with the named ones resolved by name.
/// </summary>
[AppService(Name = "DeleteMitsubishiPLCDeviceActuator", Type = typeof(IDeleteMitsubishiPLCDeviceActuator))]
public class DeleteMitsubishiPLCDeviceActuatorImpl : IDeleteMitsubishiPLCDeviceActuator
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
    /// 删除三菱PLC设备
    /// </summary>
    public void DeleteDevice(string param)
    {
        log.Debug("删除三菱PLC设备...");
        //============================================================
        // 任务实例
        //============================================================
        ITTInstance instance = new TTInstanceImpl();
        //============================================================
        // 创建任务的UI组件
        //============================================================
        ITTUIWorker ttUIWorker = new TTUIWorkerImpl();
        // The lambda defers creating the page until the UI worker invokes it.
        ttUIWorker.OnCreateUI = () => new DeleteMitsubishiPLCDeviceAyncTaskPage();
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
        // If no lock is obtained, the task is shut down and the method returns before any delete
        // request is made.
        if (taskLock == null)
        {
            instance.Shutdown();
            return;
        }
        lock (taskLock)
        {
            ILoggerGUI logger = TTUIHelper.GetTaskUI<ILoggerGUI>(instance);
            // GUI log output goes to this task's view for the duration of the delete.
            LoggerGUI.LoggerGUI = logger;

            log.Debug("调用业务模块删除三菱PLC设备");

            ServerClient
                .CreateRequest("/Business/PLC/Mitsubishi/DeleteDevice", param)
                .Success(_ =>
                {
                    log.Debug("业务模块成功添加删除三菱PLC设备");
                })
                .Error(ex =>
                {
                    // Errors are logged, not rethrown from this callback, and the void return
                    // gives the caller no signal.
                    log.Error(ex, "业务模块未能成功删除三菱PLC设备");
                })
                .Request();

            log.Debug("删除完成");

            // The shared proxy is cleared before the task is marked stopped.
            LoggerGUI.LoggerGUI = null;

            instance.UpdateStatus("Stop");
        }
    }
}
