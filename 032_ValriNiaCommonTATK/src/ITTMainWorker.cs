/*
 * Contract for a task's main worker: an integer status, a lock, an AutoResetEvent, a cancel
 * predicate, a result object and a store of resources keyed by name.
 */
using System;
using System.Threading;

namespace ValriNia.Common.TATK
{
    public interface ITTMainWorker : IDisposable
    {
        object TaskLock { get; set; }

        int Status { get; set; }

        AutoResetEvent ARE { get; set; }

        Func<object, bool> OnCancel { get; set; }

        object TaskResult { get; set; }

        void AddResource(String name, Object param);

        Object GetResource(String name);

        void RemoveResource(String name);
    }
}
