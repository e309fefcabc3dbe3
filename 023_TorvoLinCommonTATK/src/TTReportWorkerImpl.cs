/*
 * Holds one task's reporter under the container key ReportWorker. Startup builds the reporter at
 * most once through OnCreateReporter and binds the task to it when it implements ITTReporter.
 * Dispose unbinds the task and drops both references. The report triggers call Startup at the
 * Startup status and Dispose after the final status.
 */
using System;
using System.Windows.Forms;
using NLog;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务结果汇报工作者：任务启动时创建汇报对象（在界面线程中），任务结束时由汇报触发器向它报告结果；
    /// </summary>
    public class TTReportWorkerImpl : ITTReportWorker, ITTObject, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public string Name
        {
            get { return "ReportWorker"; }
        }

        public object Reporter { get; set; }

        public Func<object> OnCreateReporter { get; set; }

        public void Startup(object param)
        {
            // A Reporter set beforehand is kept and the factory is not called. A factory failure
            // is only logged and leaves Reporter null, so no result will be reported for this
            // task.
            if (Reporter == null && OnCreateReporter != null)
            {
                TATKConfiguration.GUIStack.RootGUI.Invoke(new MethodInvoker(delegate
                {
                    try
                    {
                        Reporter = OnCreateReporter();
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "创建任务结果汇报对象时发生错误");
                    }
                }));
            }
            // A reporter that is not an ITTReporter can still receive results through the specific
            // reporter interfaces but is never given the task.
            ITTReporter reporter = Reporter as ITTReporter;
            if (reporter != null)
            {
                reporter.Task = param;
            }
        }

        public void Dispose()
        {
            ITTReporter reporter = Reporter as ITTReporter;
            if (reporter != null)
            {
                reporter.Task = null;
            }
            Reporter = null;
            OnCreateReporter = null;
        }
    }
}
