/*
 * Status trigger that releases a task's resources once the task leaves its active states. With no
 * status list it is filed under "ALL" and called on every status change. For any status other than
 * Startup or Running, it removes the "ResourceWorker" from the task and disposes it, which
 * disposes every resource registered there.
 */
using System;
using NLog;
namespace TorvoLin.Common.TATK
{
    public class TTResourceALLStatusTriggerImpl : ITTStatusTrigger, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public string[] StatusArray
        {
            get { return null; }
        }

        public void OnStatus(object task)
        {
            string status = TTStatusHelper.GetStatus(task);
            if (string.IsNullOrEmpty(status))
            {
                return;
            }
            switch (status)
            {
                case "Startup":
                case "Running":
                    break;
                default:
                    ITTInstance tti = task as ITTInstance;
                    if (tti == null)
                    {
                        break;
                    }
                    // Removing before disposing means a later terminal status finds nothing, so
                    // the resources are not disposed twice.
                    ITTResourceWorker rw = tti.RemoveObject<ITTResourceWorker>("ResourceWorker");
                    if (rw == null)
                    {
                        break;
                    }
                    rw.Dispose();
                    rw = null;
                    break;
            }
        }

        public void Dispose()
        {

        }
    }
}
