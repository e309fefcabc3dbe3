namespace System.Internal
{
    /// <summary>
    /// Base for disposable types; derived classes put their cleanup in Dispose(bool).
    /// </summary>
    public abstract class Disposable: IDisposable
    {
        protected bool isDisposed;

        /// <summary>
        /// Releases all managed and unmanaged resources held by a
        /// <see cref="Finalizable"/>. This calls Dispose(true).
        /// </summary>
        public void Dispose()
        {
            // The finally still marks the object disposed and suppresses finalization if
            // Dispose(true) throws.
            try
            {
                // Dispose all
                Dispose(true);
            }
            finally
            {
                isDisposed = true;
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Releases all managed and unmanaged resources held by a
        /// <see cref="Finalizable"/>. This method is overridden by a derived
        /// class to provide the required specialization.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true"/> to release both managed and unmanaged
        /// resources; <see langword="false"/> to release only unmanaged
        /// resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Checks whether this object has been disposed, throwing
        /// ObjectDisposedException if it has been. No point in using
        /// the object after it's been disposed.
        /// </summary>
        /// <remarks>
        /// The implementation isn't thread safe, in the same way as
        /// the rest of the code. I don't believe this is a problem in
        /// most cases, and isn't enough reason to add locking code.
        /// </remarks>
        /// <exception cref="ObjectDisposedException">The object has been disposed.</exception>
        protected void CheckDisposed()
        {
            if (isDisposed)
            {
                throw new ObjectDisposedException(GetType().ToString());
            }
        }

        /// <summary>
        /// Disposes of the argument, then sets it to null.
        /// </summary>
        /// <param name="arg">The argument to dispose.</param>
        /// <typeparam name="T">The type of argument, which must implement IDisposable.</typeparam>
        protected static void DisposeAndNull<T>(ref T arg) where T : IDisposable
        {
            if (arg != null)
            {
                try
                {
                    // The caller's reference is cleared before Dispose, so it is null even if
                    // Dispose throws.
                    T temp = arg;
                    // Null it first in case Dispose throws.
                    arg = default(T);
                    temp.Dispose();
                }
                catch (MemberAccessException)
                {
                }
            }
        }

        /// <summary>
        /// Attempts to dispose of the object. This is used when disposing of
        /// object nodes in the compiler tree, all of which don't necessarily
        /// have a concrete type implementing IDisposable.
        /// </summary>
        /// <param name="obj">The object to dispose, or null.</param>
        protected static void TryDisposeObject(object obj)
        {
            if (obj != null)
            {
                try
                {
                    // Objects not implementing IDisposable are skipped.
                    IDisposable disposable = obj as IDisposable;

                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                catch (MemberAccessException)
                {
                }
            }
        }
    }

    /// <summary>
    /// Adds a finalizer that calls Dispose(false), so only unmanaged resources are released there.
    /// </summary>
    public abstract class Finalizable: Disposable
    {
        ~Finalizable()
        {
            Dispose(false);
        }
    }

}
