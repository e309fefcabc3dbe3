/*
 * Contract for a parent worker holding a task, a child-completion callback, a shared worker and
 * its own named resources.
 */
using System;

namespace ValriNia.Common.TATK
{
    public interface ITTParentWorker : IDisposable
    {
        object Task { get; set; }

        Action<Object> OnChildTaskOver { get; set; }

        ITTSharedWorker SharedWorker { get; set; }

        void AddResource(String name, Object param);

        Object GetResource(String name);

        Object RemoveResource(String name);
    }
}
