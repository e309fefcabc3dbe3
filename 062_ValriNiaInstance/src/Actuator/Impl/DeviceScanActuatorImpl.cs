/*
 * Runs a device scan as a task-toolkit job and then restarts the device service through the
 * injected TDSManager. Scan builds a TTInstanceImpl from a timeout checker, an optional UI worker
 * that creates DeviceScanAyncTaskPage, a main worker, a singleton worker pointing back at this
 * object, and a debugger named DeviceScanner. It starts that task and only then calls
 * TDSManager.Shutdown followed by Startup with the same JSON parameter. Dispose shuts down
 * whatever ITTInstance is held in Task.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Threading.Tasks;
using TorvoLin;
using TorvoLin.Common.TATK;


namespace ValriNia.Instance.Actuator.Impl
{
    /// <summary>
    /// 设备扫描服务实现类
    /// </summary>
    [AppConfig(Name = "DeviceScanActuator", Type = typeof(IDeviceScanActuator))]
    public class DeviceScanActuatorImpl : IDeviceScanActuator, ITTSingleton
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 任务
        /// </summary>
        private object __Task;

        /// <summary>
        /// 设备驱动服务管理器
        /// </summary>
        [AppResource("TDSManager")]
        public ITDSManager TDSManager;

        /// <summary>
        /// 任务
        /// </summary>
        public object Task
        {
            // Scan never writes Task. Dispose reads it, so Task holds a task only if something
            // outside this class sets it.
            get { return __Task; }
            set { __Task = value; }
        }

        /// <summary>
        /// 扫描设备
        /// </summary>
        /// <param name="param"></param>
        public void Scan(JToken param)
        {
            //创建任务实例
            ITTInstance task = new TTInstanceImpl();

            //创建超时检测
            ITTTimeoutChecker timeoutChecker = new TTTimeoutCheckerImpl();
            // Same timeout settings as the other actuators (enabled, IsError false, Total 5),
            // except that BackWait is left at its default here.
            timeoutChecker.Enable = true;
            timeoutChecker.IsError = false;
            timeoutChecker.Total = 5;
            task.AddObject(timeoutChecker);

            //获取是否显示UI标识
            bool showUI = param.Value<bool>("ShowUI");
            // A missing ShowUI key reads as false, so no dialog is attached and the task runs
            // without a UI.
            if (showUI)
            {
                //创建UI工作器
                ITTUIWorker taskUIWorker = new TTUIWorkerImpl();
                taskUIWorker.OnCreateUI = () =>
                {
                    //创建并返回UI组件
                    return new DeviceScanAyncTaskPage();
                };
                //添加UI工作器
                task.AddObject(taskUIWorker);
            }

            //创建主工作器
            ITTMainWorker taskMainWorker = new TTMainWorkerImpl();
            //添加主工作器
            task.AddObject(taskMainWorker);

            //创建任务单例工了器
            ITTSingletonWorker taskSingletonWorker = new TTSingletonWorkerImpl();
            //设置任务单例对象为本身
            taskSingletonWorker.Singleton = this;
            //添加任务单例工作器
            task.AddObject(taskSingletonWorker);

            //创建任务调试器
            ITTDebugger taskDebugger = new TTDebuggerImpl();
            //设置任务名称
            taskDebugger.TaskName = "DeviceScanner";
            //添加任务调试器
            task.AddObject(taskDebugger);

            //运行任务
            task.Run();

            //关闭设备驱动服务
            TDSManager.Shutdown(param);
            //开启设备驱动服务
            TDSManager.Startup(param);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // The as-cast turns null or a value that is not an ITTInstance into null, so Dispose
            // does nothing in those cases.
            ITTInstance task = __Task as ITTInstance;
            if (task != null)
            {
                //关闭任务
                task.Shutdown();
            }
        }
    }
}
