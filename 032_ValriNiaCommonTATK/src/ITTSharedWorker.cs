/*
 * Contract for a named resource store that adds, reads and removes objects by name.
 */
using System;

namespace ValriNia.Common.TATK
{
    public interface ITTSharedWorker : IDisposable
    {
        void AddResource(String name, Object param);

        Object GetResource(String name);

        Object RemoveResource(String name);
    }
}
