using System;
using System.Threading;

namespace System.IO {
	[Serializable]
	[System.Runtime.InteropServices.ComVisible(true)]
	public abstract class Stream	: MarshalByRefObject, IDisposable
	{
		/// <summary>
		/// Guards lazy creation of the async callbacks and is held for the whole of each background
		/// read or write, so on one stream they run one at a time.
		/// </summary>
		private object syncRoot = new object();
		private bool isDisposed;
		
		private WaitCallback readAsyncOperation;
		private WaitCallback writeAsyncOperation;

		public static readonly Stream Null = new NullStream ();

		public abstract bool CanRead { get; }

		public abstract bool CanSeek { get; }

		public abstract bool CanWrite { get; }

		public abstract long Length { get; }

		public abstract long Position { get; set; }

		// methods
		public abstract void Flush();
		public abstract long Seek(long offset, SeekOrigin origin);
		public abstract void SetLength(long value);
		public abstract int Read(byte[] buffer, int offset, int count);
		public abstract void Write(byte[] buffer, int offset, int count);

		/// <summary>
		/// Runs only if Dispose() was never called, since Dispose suppresses finalization;
		/// Dispose(false) overrides must not use other managed objects.
		/// </summary>
		public override void Finalize()
		{
			Dispose (false);
		}

		// The underlying stream doesn't support I/O time-outs.
		// This can be overridden by streams which do support time-outs.
		public virtual bool CanTimeout{
			get{ return false; }
		}

		// The underlying stream doesn't support I/O time-outs and can't be read.
		// This can be overridden by streams which do support time-outs.
		public virtual int ReadTimeout{
			get{ 
				// The .NET framework documentation claims that we should throw an
				// InvalidOperationException when a stream does not support time-outs.
				throw new InvalidOperationException();
			}
			set{ 
				// The .NET framework documentation claims that we should throw an
				// InvalidOperationException when a stream does not support time-outs.
				throw new InvalidOperationException();
			}
		}

		// The underlying stream doesn't support I/O time-outs and can't be read.
		// This can be overridden by streams which do support time-outs.
		public virtual int WriteTimeout{
			get{ 
				// The .NET framework documentation claims that we should throw an
				// InvalidOperationException when a stream does not support time-outs.
				throw new InvalidOperationException();
			}
			set{ 
				// The .NET framework documentation claims that we should throw an
				// InvalidOperationException when a stream does not support time-outs.
				throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Set only after Dispose(bool) returns, so it still reads false inside that override.
		/// </summary>
		protected bool IsDisposed {
			get {
				return this.isDisposed;
			}
		}

		/// <summary>
		/// Dispose(true) runs on every call, not just the first, so overrides must tolerate being
		/// called again.
		/// </summary>
		public void Dispose() {
			try {
				// Exceptions from an override are swallowed, but the stream is still marked
				// disposed and finalization still suppressed.
				this.Dispose(true);
			}
			catch {
				// The documentation for IDisposable.Dispose specifically
				// states that Dispose should not throw an exception.
			}
			finally {
				// Ensure that the resources are deallocated, even in error cases
				this.isDisposed = true;
				GC.SuppressFinalize(this);
			}
		}

		/// <summary>
		/// Dispose() never calls Close, so cleanup belongs in Dispose(bool) rather than in a Close
		/// override.
		/// </summary>
		public virtual void Close() {
			this.Dispose();
		}

		protected virtual void Dispose(bool disposing) {
			// Nothing to do
		}

		protected void CheckDisposed() {
			if (this.isDisposed) {
				throw new ObjectDisposedException(this.ToString());
			}
		}

		// Very naive implementation of async IO.
		// Neither does this handle simultaneous reading and writing,
		// as this 'manual' background thread puts us right in the
		// middle of lock hell if we have a read AND a write going on.

		private class AsyncReadState {
			internal byte[] buffer;
			internal int index;
			internal int count;
			internal ReadMethod operation;
			internal AsyncResult<int> asyncResult;
			
			internal AsyncReadState(byte[] buffer, int index, int count, ReadMethod operation, AsyncCallback callback, object outerState)
			{
				this.buffer = buffer;
				this.index = index;
				this.count = count;
				this.operation = operation;
				this.asyncResult = new AsyncResult<int>(callback, outerState);
			}
		}

		/// <summary>
		/// Only CanRead is checked here; bad buffer arguments surface from Read on the pool thread
		/// and reach the caller through the result.
		/// </summary>
		public virtual IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
		{
			if (!this.CanRead)
			{
				throw new NotSupportedException ();
			}

			AsyncReadState data = new AsyncReadState(buffer, offset, count, new ReadMethod(this.ReadInternal), callback, state);
			// The first call locks syncRoot, so it can block while another background operation on
			// this stream is running.
			WaitCallback executeSteam = GetOrCreateReadAsyncCallback();
			ThreadPool.QueueUserWorkItem(executeSteam, data);
			return data.asyncResult;
		}

		private delegate int ReadMethod(byte[] buffer, int index, int count);
		
		private int ReadInternal(byte[] buffer, int offset, int count)
		{
			return Read(buffer, offset, count);
		}

		private void ReadAsync(object state) {
			lock (this.syncRoot) {
				AsyncReadState data = (AsyncReadState)state;
				int read;

				try {
					read = data.operation(data.buffer, data.index, data.count);
					data.asyncResult.SetComplete(read);
				} 
				catch (Exception e) {
					data.asyncResult.SetComplete(e);
				}
			}
		}

		/// <summary>
		/// Accepts only AsyncResult&lt;int&gt; as made by BeginRead; an override of BeginRead
		/// returning another result type needs a matching EndRead override.
		/// </summary>
		public virtual int EndRead(IAsyncResult asyncResult)
		{
			if (asyncResult == null) {
				throw new ArgumentNullException();
			}
			
			AsyncResult<int> internalAsyncResult = asyncResult as AsyncResult<int>;
			if (internalAsyncResult == null) {
				throw new ArgumentException();
			}
			
			return internalAsyncResult.EndInvoke();
		}

		private class AsyncWriteState {
			internal byte[] buffer;
			internal int index;
			internal int count;
			internal WriteMethod operation;
			internal AsyncResult asyncResult;
			
			internal AsyncWriteState(byte[] buffer, int index, int count, WriteMethod operation, AsyncCallback callback, object outerState)
			{
				this.buffer = buffer;
				this.index = index;
				this.count = count;
				this.operation = operation;
				this.asyncResult = new AsyncResult(callback, outerState);
			}
		}

		public virtual IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
		{
			if (!this.CanWrite)
			{
				throw new NotSupportedException ();
			}

			AsyncWriteState data = new AsyncWriteState(buffer, offset, count, new WriteMethod(this.WriteInternal), callback, state);
			WaitCallback executeSteam = GetOrCreateWriteAsyncCallback();
			ThreadPool.QueueUserWorkItem(executeSteam, data);
			return data.asyncResult;
		}

		private delegate void WriteMethod(byte[] buffer, int index, int count);

		private void WriteInternal(byte[] buffer, int offset, int count)
		{
			Write(buffer, offset, count);
		}

		private void WriteAsync(object state) {
			lock (this.syncRoot) {
				AsyncWriteState data = (AsyncWriteState)state;

				try {
					data.operation(data.buffer, data.index, data.count);
					data.asyncResult.SetComplete();
				} 
				catch (Exception e) {
					data.asyncResult.SetComplete(e);
				}
			}
		}

		/// <summary>
		/// Accepts only AsyncResult as made by BeginWrite; overriding BeginWrite with another
		/// result type requires overriding this too.
		/// </summary>
		public virtual void EndWrite(IAsyncResult asyncResult)
		{
			if (asyncResult == null) {
				throw new ArgumentNullException();
			}
			
			AsyncResult internalAsyncResult = asyncResult as AsyncResult;
			if (internalAsyncResult == null) {
				throw new ArgumentException();
			}
			
			internalAsyncResult.EndInvoke();
		}

		// If you want to do your own buffering or use unmanaged memory
		// or use buffer pools, it is much more efficient to use a one-byte
		// buffer and override these methods rather than use the provided
		// methods, which would allocate a buffer each input byte.
		public virtual int ReadByte()
		{
			byte[] b = new byte[1];
			int count = Read(b, 0, 1);
			// Read returning 0 means end of stream; -1 cannot clash with a byte value, which is 0
			// to 255.
			if (count == 0)
				return -1;
			return (int)b[0];
		}

		public virtual void WriteByte(byte value)
		{
			byte[] b = new byte[1];
			b[0] = value;
			Write(b, 0, 1);
		}

		/// <summary>
		/// Double-checked so the delegate is created once per stream and reused by every later
		/// BeginRead.
		/// </summary>
		private WaitCallback GetOrCreateReadAsyncCallback() {
			if (this.readAsyncOperation == null) {
				lock (this.syncRoot) {
					if (this.readAsyncOperation == null) {
						this.readAsyncOperation = new WaitCallback(this.ReadAsync);
					}
				}
			}
			
			return this.readAsyncOperation;
		}
		
		private WaitCallback GetOrCreateWriteAsyncCallback() {
			if (this.writeAsyncOperation == null) {
				lock (this.syncRoot) {
					if (this.writeAsyncOperation == null) {
						this.writeAsyncOperation = new WaitCallback(this.WriteAsync);
					}
				}
			}
			
			return this.writeAsyncOperation;
		}
	}
}
