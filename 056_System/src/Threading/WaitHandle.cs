/*
 * Serves as the base for waitable handles. Dispose runs the virtual Dispose(true) and then
 * suppresses finalization, Close forwards to Dispose, and the base WaitOne returns false.
 */
namespace System.Threading {
    using System;
    
    
    public abstract class WaitHandle : Object, IDisposable
    {
        public virtual bool WaitOne() {return false;}
        
        public virtual void Close() { Dispose(); }
        
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
                                
        protected virtual void Dispose(bool explicitDisposing) {}
    }
}
