/*
 * Status trigger filed under "ALL", since it has no status list. For every status other than
 * Startup or Running, it removes the task's "SharedWorker" and disposes it. That Dispose only
 * clears the worker's dictionary, so the shared objects themselves are not disposed.
 */
using System;
using NLog;
namespace TorvoLin.Common.TATK
{
    public class TTSharedALLStatusTriggerImpl : ITTStatusTrigger, IDisposable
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
                    // Once removed, repeated terminal statuses dispose it only once and
                    // TTSharedHelper no longer finds it; a later AddResource would create a fresh
                    // one.
                    ITTSharedWorker rw = tti.RemoveObject<ITTSharedWorker>("SharedWorker");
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
