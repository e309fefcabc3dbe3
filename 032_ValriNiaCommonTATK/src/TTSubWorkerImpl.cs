using System;

namespace ValriNia.Common.TATK
{
    /// <summary>
    /// A task's link to the child task now running, which Cancel and Shutdown end with it.
    /// </summary>
    public class TTSubWorkerImpl : ITTSubWorker
    {
        public object Task { get; set; }

        public void Dispose()
        {
            Task = null;
        }
    }
}
