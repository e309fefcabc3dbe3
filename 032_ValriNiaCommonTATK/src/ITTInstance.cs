/*
 * Contract that groups the workers of one task (main, UI, check, timeout check, timer, parent, sub
 * and shared) into a single object driven by Run, Shutdown and Cancel.
 */
using System;

namespace ValriNia.Common.TATK
{
    public interface ITTInstance : IDisposable
    {
        ITTMainWorker MainWorker { get; set; }

        ITTUIWorker UIWorker { get; set; }

        ITTCheckWorker CheckWorker { get; set; }

        ITTTimeoutCheckWorker TimeoutCheckWorker { get; set; }

        ITTTimer TaskTimer { get; set; }

        ITTParentWorker ParentWorker { get; set; }

        ITTSubWorker SubWorker { get; set; }

        ITTSharedWorker SharedWorker { get; set; }

        void Run();

        void Shutdown();

        void Cancel();
    }
}
