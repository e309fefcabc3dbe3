using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System.Threading;
using PelmeDor.P700.Builder.Impl;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P700.Actuator.Impl
{
    [AppService(
        Name = "CPUDecompileActuator",
        Type = typeof(ICPUDecompileActuator))]
    public class CPUDecompileActuatorImpl : ICPUDecompileActuator
    {
        // NLog日志;
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        public void RefreshGlobalVariableList()
        {
            // 刷新全局变量列表;
            log.Debug("刷新全局变量列表...");
            // 创建TTask;
            ITTInstance task = new TTInstanceImpl();
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            // The UI worker receives a factory and builds the waiting page itself, rather than
            // being handed a ready instance.
            uiWorker.OnCreateUI = () => new CPUDecompileTaskPage();
            task.AddObject(uiWorker);
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            task.AddObject(mainWorker);
            // 运行Task;
            task.Run();
            object taskLock = TTLockHelper.GetTaskLock(task);
            if (taskLock == null)
            {
                // 中断连接;
                task.Shutdown();
                return;
            }
            lock (taskLock)
            {
                // 用于解决可能存在的，刷新时异常问题;
                Thread.Sleep(2000);
                // 刷新全局变量信息;
                log.Debug("调用全局变量管理模块刷新全局变量列表");
                ServerClient.CreateRequest("/CALVOMEX/RefreshVariableList", null)
                    .Success(_ =>
                    {
                        log.Debug("全局变量管理模块成功刷新全局变量列表");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "全局变量管理模块未能成功刷新全局变量列表");
                    })
                    .Request();
                log.Debug("刷新全局变量列表完成");
                // The status is set to Stop whether the request succeeded or failed, because
                // neither callback changes it.
                task.UpdateStatus("Stop");
            }
        }
    }
}
