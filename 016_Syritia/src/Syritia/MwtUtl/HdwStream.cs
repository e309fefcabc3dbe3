/*
 * A Stream that reports it can read, seek and write, and whose Flush and SetLength do nothing. It
 * tracks an int file handle, and checkDisposed throws ObjectDisposedException once that handle is
 * -1.
 */
using System;

namespace Syritia.MwtUtl
{
    public class HdwStream : System.IO.Stream
    {
        private int fileHandle;

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override void Flush()
        {
        }

        public override void SetLength(long length)
        {
        }

        private void checkDisposed()
        {
            if (this.fileHandle == -1) throw new ObjectDisposedException(this.ToString());
        }
    }
}
