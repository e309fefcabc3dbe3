using System;

namespace System.Threading
{
    /// <summary>
    /// Asynchronous representation for an <see cref="System.Action"/>.
    /// </summary>
    internal class AsyncAction
    {
        /// <summary>
        /// Delegate to the actual operation represented by this AsyncAction.
        /// </summary>
        private Action operation;

        /// <summary>
        /// Returned as IAsyncResult for async operations.
        /// </summary>
        private AsyncResult asyncResult;

        /// <summary>
        /// Initializes this AsyncAction with the operation to be invoked asynchronously.
        /// </summary>
        /// <param name="operation">
        /// <see cref="System.Action"/> object reference to the target operation.
        /// </param>
        internal AsyncAction(Action operation)
        {
            // The operation is not checked for null. A null operation fails when run, and the
            // error is recorded as the completion exception.
            this.operation = operation;
        }

        /// <summary>
        /// Creates a new AsyncAction object.
        /// </summary>
        /// <param name="operation">
        /// <see cref="System.Action"/> object reference to the target operation.
        /// </param>
        /// <returns>
        /// An <see cref="AsyncAction"/> object reference to this newly created instance.
        /// </returns>
        internal static AsyncAction Create(Action operation)
        {
            return new AsyncAction(operation);
        }

        /// <summary>
        /// Begin an asynchronous operation to invoke the delegate to this object.
        /// </summary>
        /// <param name="callback">
        /// <see cref="AsyncCallback"/> to be called for asynchornous completion.
        /// </param>
        /// <param name="state">
        /// State provided by caller, to be passed to end method as IAsyncResult.AsyncState member.
        /// </param>
        /// <returns>
        /// An <see cref="AsyncResult"/> object reference to this newly created instance.
        /// </returns>
        internal AsyncResult BeginInvoke(AsyncCallback callback, object state)
        {
            // Each BeginInvoke replaces the stored result, so only the latest one is accepted by
            // EndInvoke.
            AsyncResult result = new AsyncResult(callback, state);
            this.asyncResult = result;
            // Each queued run is given the result created for it, so it completes that one.
            ThreadPool.QueueUserWorkItem(RunOperationAsync, result);
            return result;
        }

        /// <summary>
        /// Completes asynchornous invokation of this action delegate.
        /// </summary>
        /// <param name="asyncResult">
        /// <see cref="IAsyncResult"/> from previous call to BeginInvoke.
        /// </param>
        internal void EndInvoke(IAsyncResult asyncResult)
        {
            if (asyncResult == null)
            {
                throw new ArgumentNullException();
            }
                
            // The result must be the same object this action handed out last. Any other result is
            // rejected.
            if (!Object.ReferenceEquals(this.asyncResult, asyncResult))
            {
                throw new ArgumentException();
            }

            // Blocks until the operation has completed, and rethrows the exception it recorded.
            this.asyncResult.EndInvoke();
        }

        /// <summary>
        /// Executes the operation delegate, calling complete appropriately.
        /// </summary>
        /// <param name="state">The <see cref="AsyncResult"/> to complete.</param>
        private void RunOperationAsync(object state)
        {
            AsyncResult result = (AsyncResult)state;
            try
            {
                // SetComplete runs only after the operation returns. If it throws, the catch
                // records the exception as the completion instead.
                this.operation();
                result.SetComplete();
            }
            catch (Exception e)
            {
                result.SetComplete(e);
            }
        }
    }
}
