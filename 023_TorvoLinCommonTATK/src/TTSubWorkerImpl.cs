/*
 * Holds a sub-task object for its owner and, unlike the parent worker, owns it. Dispose disposes
 * the task when it implements IDisposable, logs any exception, and then drops the reference so a
 * second Dispose does nothing.
 */
using System;
using Mimevan.Tools;
using NLog;
namespace TorvoLin.Common.TATK
{
    public class TTSubWorkerImpl : ITTSubWorker, ITTObject, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        private object __Task;

        public string Name
        {
            get { return "SubWorker"; }
        }

        public object Task
        {
            get { return __Task; }
            set { __Task = value; }
        }

        public void Dispose()
        {
            if (__Task != null)
            {
                IDisposable d = __Task as IDisposable;
                if (d != null)
                {
                    try
                    {
                        d.Dispose();
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "销毁子任务时发生错误");
                    }
                }
                __Task = null;
            }
        }
    }
}
