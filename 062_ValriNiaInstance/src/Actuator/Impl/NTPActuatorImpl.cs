/*
 * Synchronizes system time. Startup builds a task-toolkit job from a timeout checker, a main
 * worker, a singleton worker referring back to this object and a debugger named TNTP. It runs that
 * task, then hands the JSON parameter to the injected TNTPManager. No UI worker is added, so this
 * class attaches no dialog to the task. Dispose shuts down the ITTInstance stored in Task, if
 * there is one.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Threading.Tasks;
using TorvoLin.Common.TATK;


namespace ValriNia.Instance.Actuator.Impl
{
    /// <summary>
    /// NTP服务实现类
    /// </summary>
    [AppConfig(Name = "NTPActuator", Type = typeof(INTPActuator))]
    public class NTPActuatorImpl : INTPActuator, ITTSingleton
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
        /// NTP服务管理类
        /// </summary>
        [AppResource("TNTPManager")]
        public ITNTPManager NTPManager;

        /// <summary>
        /// 任务
        /// </summary>
        public object Task
        {
            // Startup never assigns Task, so Dispose finds a task to stop only if Task was set
            // from outside.
            get { return __Task; }
            set { __Task = value; }
        }

        /// <summary>
        /// 校时
        /// </summary>
        /// <param name="param"></param>
        public void Startup(JToken param)
        {
            //创建任务实例
            ITTInstance task = new TTInstanceImpl();

            //创建超时检测
            ITTTimeoutChecker timeoutChecker = new TTTimeoutCheckerImpl();
            timeoutChecker.Enable = true;
            timeoutChecker.IsError = false;
            // BackWait is set false here, unlike in the device scan actuator, matching the DHCP
            // start and stop actuators.
            timeoutChecker.BackWait = false;
            timeoutChecker.Total = 5;
            task.AddObject(timeoutChecker);

            //创建主工作器
            ITTMainWorker taskMainWorker = new TTMainWorkerImpl();
            // All workers and the debugger are added before Run. NTPManager.Startup is called only
            // after Run returns.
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
            taskDebugger.TaskName = "TNTP";
            //添加任务调试器
            task.AddObject(taskDebugger);

            //运行任务
            task.Run();

            //校时
            NTPManager.Startup(param);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // If Task is null or not an ITTInstance, Dispose has no effect.
            ITTInstance task = __Task as ITTInstance;
            if (task != null)
            {
                //关闭任务
                task.Shutdown();
            }
        }
    }
}
