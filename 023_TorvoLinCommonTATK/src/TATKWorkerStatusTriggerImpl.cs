using System;
using NLog;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// On any final status, removes the MainWorker and signals its ARE so a caller waiting for the
    /// task's result wakes up. The event and the result stay with the caller.
    /// </summary>
    public class TTMainALLStatusTriggerImpl : ITTStatusTrigger
    {
        public string[] StatusArray
        {
            get { return null; }
        }

        public void OnStatus(object task)
        {
            string status = TTStatusHelper.GetStatus(task);
            if (string.IsNullOrEmpty(status) || status == "Startup" || status == "Running")
            {
                return;
            }
            ITTInstance instance = task as ITTInstance;
            if (instance == null)
            {
                return;
            }
            ITTMainWorker mainWorker = instance.RemoveObject<ITTMainWorker>("MainWorker");
            if (mainWorker == null)
            {
                return;
            }
            if (mainWorker.ARE != null)
            {
                mainWorker.ARE.Set();
            }
            mainWorker.Dispose();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// On any final status, removes and disposes the CancelWorker; registered last so the cancel
    /// logic has run before it goes.
    /// </summary>
    public class TTCancelALLStatusTriggerImpl : ITTStatusTrigger
    {
        public string[] StatusArray
        {
            get { return null; }
        }

        public void OnStatus(object task)
        {
            string status = TTStatusHelper.GetStatus(task);
            if (string.IsNullOrEmpty(status) || status == "Startup" || status == "Running")
            {
                return;
            }
            ITTInstance instance = task as ITTInstance;
            if (instance == null)
            {
                return;
            }
            ITTCancelWorker cancelWorker = instance.RemoveObject<ITTCancelWorker>("CancelWorker");
            if (cancelWorker != null)
            {
                cancelWorker.Dispose();
            }
        }

        public void Dispose()
        {
        }
    }
}
