/*
 * Wraps a value of type T so it can be stored as an IDisposable resource; Dispose only resets the
 * reference to default(T) and does not dispose the wrapped value, though subclasses can override
 * the virtual Dispose.
 */
using System;
using NLog;
namespace TorvoLin.Common.TATK
{
    public class TTManagedResourceImpl<T> : ITTManagedResource<T>, ITTResource<T>, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        private T __Tag;
        public T Tag
        {
            get { return __Tag; }
            set
            {
                __Tag = value;
            }
        }

        public virtual void Dispose()
        {
            __Tag = default(T);
        }

        public TTManagedResourceImpl() { }

        public TTManagedResourceImpl(T param)
        {
            __Tag = param;
        }
    }
}
