/*
 * Deletes a PLC device through the generic PLC endpoint rather than a vendor-specific one, using a
 * single server call run inside a task instance that has its own UI page. DeleteDevice adds a UI
 * worker and a main worker, runs the instance and takes its lock. Under the lock it routes the
 * shared GUI logger proxy to the task's view, sends the string parameter to the DeleteDevice
 * endpoint, clears the proxy and sets the task status to "Stop". Nothing is returned.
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
/// The AppResource fields are injected, the named ones resolved by name.
/// </summary>
[AppService(Name = "DeletePLCDeviceActuator", Type = typeof(IDeletePLCDeviceActuator))]
public class DeletePLCDeviceActuatorImpl : IDeletePLCDeviceActuator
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
    /// 删除PLC设备
    /// </summary>
    public void DeleteDevice(string param)
    {
        log.Debug("删除PLC设备...");
        //============================================================
        // 任务实例
        //============================================================
        ITTInstance instance = new TTInstanceImpl();
        //============================================================
        // 创建任务的UI组件
        //============================================================
        ITTUIWorker ttUIWorker = new TTUIWorkerImpl();
        // Creating the page is deferred until the UI worker calls this lambda.
        ttUIWorker.OnCreateUI = () => new DeletePLCDeviceAyncTaskPage();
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
        // If no lock is obtained, the task is shut down and the delete is not attempted.
        if (taskLock == null)
        {
            instance.Shutdown();
            return;
        }
        lock (taskLock)
        {
            ILoggerGUI logger = TTUIHelper.GetTaskUI<ILoggerGUI>(instance);
            // This task's logger view receives GUI logging while the request runs.
            LoggerGUI.LoggerGUI = logger;

            log.Debug("调用业务模块删除PLC设备");

            ServerClient
                .CreateRequest("/Business/PLC/DeleteDevice", param)
                .Success(_ =>
                {
                    log.Debug("业务模块成功添加删除PLC设备");
                })
                .Error(ex =>
                {
                    // The error is logged; the caller gets no indication from this void method.
                    log.Error(ex, "业务模块未能成功删除PLC设备");
                })
                .Request();

            log.Debug("删除完成");

            // The proxy is reset so it stops writing to this task's view once the task is stopped.
            LoggerGUI.LoggerGUI = null;

            instance.UpdateStatus("Stop");
        }
    }
}
