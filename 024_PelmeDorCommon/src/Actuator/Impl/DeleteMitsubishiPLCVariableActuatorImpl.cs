/*
 * Deletes one Mitsubishi PLC variable through a single server call run inside a task instance that
 * has its own UI page. DeleteVariable builds the instance from a UI worker and a main worker and
 * starts it. Under the task's lock it routes the shared GUI logger proxy to the task's view, sends
 * the string parameter to the Mitsubishi DeleteVariable endpoint, resets the proxy and sets the
 * task status to "Stop". Because the method is void, the outcome is visible only in the log.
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
/// Fields marked AppResource are injected, the named ones by their resource name.
/// </summary>
[AppService(Name = "DeleteMitsubishiPLCVariableActuator", Type = typeof(IDeleteMitsubishiPLCVariableActuator))]
public class DeleteMitsubishiPLCVariableActuatorImpl : IDeleteMitsubishiPLCVariableActuator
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
    /// 删除三菱PLC变量
    /// </summary>
    public void DeleteVariable(string param)
    {
        log.Debug("删除三菱PLC变量...");
        //============================================================
        // 任务实例
        //============================================================
        ITTInstance instance = new TTInstanceImpl();
        //============================================================
        // 创建任务的UI组件
        //============================================================
        ITTUIWorker ttUIWorker = new TTUIWorkerImpl();
        // The page is built by the UI worker when it calls this factory, not at this point.
        ttUIWorker.OnCreateUI = () => new DeleteMitsubishiPLCVariableAyncTaskPage();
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
        // A null lock ends the method early: the task is shut down and no request is sent.
        if (taskLock == null)
        {
            instance.Shutdown();
            return;
        }
        lock (taskLock)
        {
            ILoggerGUI logger = TTUIHelper.GetTaskUI<ILoggerGUI>(instance);
            // While the lock is held, GUI logging is directed into this task's logger view.
            LoggerGUI.LoggerGUI = logger;

            log.Debug("调用业务模块删除三菱PLC变量");

            ServerClient
                .CreateRequest("/Business/PLC/Mitsubishi/DeleteVariable", param)
                .Success(_ =>
                {
                    log.Debug("业务模块成功删除三菱PLC变量");
                })
                .Error(ex =>
                {
                    // The failure is written to the log; nothing reaches the caller through the
                    // return value.
                    log.Error(ex, "业务模块未能成功删除三菱PLC变量");
                })
                .Request();

            log.Debug("删除完成");

            // The proxy is detached so it no longer targets this task's view after the task stops.
            LoggerGUI.LoggerGUI = null;

            instance.UpdateStatus("Stop");
        }
    }
}
