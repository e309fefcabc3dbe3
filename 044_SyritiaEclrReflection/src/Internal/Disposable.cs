/*
 * Base class for wrappers that release an unmanaged object. Derived classes override Dispose(bool)
 * to free their resources and call CheckDisposed in members that must fail after disposal. The
 * static helpers release a field or any object and swallow the exceptions that release throws.
 */
using System;

namespace Syritia.Eclr.Reflection.Internal
{
    public abstract class Disposable : IDisposable
    {
        protected bool isDisposed = false;
        public void Dispose()
        {
            try
            {
                Dispose(true);
            }
            finally
            {
                // Set in finally so the object counts as disposed even when a derived
                // Dispose(bool) throws; calling Dispose again still runs Dispose(bool).
                isDisposed = true;
                GC.SuppressFinalize(this);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        protected void CheckDisposed() 
        {
            if (isDisposed) 
            {
                throw new ObjectDisposedException(GetType().ToString());   
            }
        }

        protected static void DisposeAndNull<T>(ref T arg) where T : IDisposable
        {
            if (arg != null)
            {
                try
                {
                    T oldref = arg;
                    // The field is cleared before Dispose runs, so it is null afterwards even if
                    // Dispose throws and that exception is swallowed.
                    arg = default(T);
                    oldref.Dispose();
                }
                catch { }
            }
        }

        protected static void TryDisposeObject(object obj)
        {
            if (obj != null)
            {
                try
                {
                    IDisposable disp = obj as IDisposable;
                    if (disp != null)
                        disp.Dispose();

                }
                catch (Exception) { }
            }
        }

    }
}
