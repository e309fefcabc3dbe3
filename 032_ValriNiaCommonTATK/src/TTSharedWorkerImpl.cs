using System;
using System.Collections.Generic;

namespace ValriNia.Common.TATK
{
    /// <summary>
    /// Resources that a task shares with its child tasks (for example one file buffer that
    /// every child sends from). A name added again replaces the earlier resource.
    /// </summary>
    public class TTSharedWorkerImpl : ITTSharedWorker
    {
        private readonly Dictionary<string, object> Resources = new Dictionary<string, object>();

        public void AddResource(String name, Object param)
        {
            lock (Resources)
            {
                Resources[name] = param;
            }
        }

        public Object GetResource(String name)
        {
            lock (Resources)
            {
                return Resources.TryGetValue(name, out object result) ? result : null;
            }
        }

        public Object RemoveResource(String name)
        {
            lock (Resources)
            {
                object result = GetResource(name);
                Resources.Remove(name);
                return result;
            }
        }

        public void Dispose()
        {
            lock (Resources)
            {
                Resources.Clear();
            }
        }
    }
}
