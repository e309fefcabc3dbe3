/*
 * Abstract encoder that wraps an Encoding and forwards each count or conversion request to that
 * encoding's internal pointer methods, passing itself when it is an EncoderBase and null
 * otherwise. Each GetByteCount and GetBytes overload calls Reset in a finally block when flush is
 * set, so state is cleared even if the encoding throws. The Convert overloads check their
 * arguments, pin arrays and end in the pointer Convert, which finds how much input fits by
 * halving.
 */
using System;
 
namespace System.Text {
	public abstract class Encoder {
		// constructor
		internal Encoder (Encoding encoding)
		{
			// An encoder needs an encoding, since all its work is forwarded to it.
			if (encoding == null)
				throw new ArgumentNullException ();
			
			this.encoding = encoding;
		}

		internal Encoding Encoding {
			get { return encoding; }
		}

		public virtual void Reset ()
		{
		}
		
		// GetByteCount (): converts a buffer of unicode
		// chars into bytes, throwing away the output, but
		// keeping note of the number of bytes that would have
		// been created
		[CLSCompliant(false)]
		public virtual unsafe int GetByteCount (char* chars, int count, bool flush)
		{
			try {
				return encoding.GetByteCount (chars, 0, count,
						this as EncoderBase);
			} finally {
				if (flush)
					Reset ();
			}
		}

		public virtual unsafe int GetByteCount (char[] chars, int index, int count, bool flush)
		{
			try {
				fixed (char* ptr = chars) {
					return encoding.GetByteCount (ptr, index, count, 
										this as EncoderBase);
				}
			} finally {
				if (flush)
					Reset ();
			}
		}
		
		// GetBytes (): converts a buffer of unicode chars
		// into bytes
		public virtual unsafe int GetBytes (char[] chars, int charIndex, 
						    int charCount, byte[]bytes,
						    int byteIndex, bool flush)
		{
			try {
				fixed (char* charPtr = chars) {
					fixed (byte* bytePtr = bytes) {
						// The capacity passed is the whole tail of the array from byteIndex, not a
						// caller-given count.
						return encoding.GetBytes (charPtr + charIndex, 
								charCount, bytePtr + byteIndex,
								bytes.Length - byteIndex, 
								this as EncoderBase);
					}
				}
			} finally {
				if (flush)
					Reset ();
			}
		}

		[CLSCompliant(false)]
		public virtual unsafe int GetBytes (char* chars, int charCount, byte *bytes, 
							int byteCount, bool flush)
		{
			try {
				return encoding.GetBytes (chars, charCount, 
						bytes, byteCount, this as EncoderBase);
			} finally {
				if (flush)
					Reset ();
			}
		}

		public virtual unsafe void Convert (char [] chars, int charIndex,
					int charCount, byte [] bytes, int byteIndex,
					int byteCount, bool flush, out int charsUsed,
					out int bytesUsed, out bool completed) 
		{
			if (chars == null || bytes == null)
				throw new ArgumentNullException ();
			if (charIndex < 0 || charCount < 0)
				throw new ArgumentOutOfRangeException ();
			if (byteIndex < 0 || byteCount < 0)
				throw new ArgumentOutOfRangeException ();
			if (chars.Length - charIndex < charCount)
				throw new ArgumentOutOfRangeException ();
			if (bytes.Length - byteIndex < byteCount)
				throw new ArgumentOutOfRangeException ();
				
			fixed (byte* byteFixed = bytes) {
				fixed (char* charFixed = chars) {
					Convert (charFixed + charIndex, charCount,
						byteFixed + byteIndex, byteCount, flush,
						out charsUsed, out bytesUsed, out completed);
				}
			}
		}
		

		// Like the above, except converts a char* into a byte*
		[CLSCompliant(false)]
		public virtual unsafe void Convert (char *chars, int charCount,
					 byte *bytes, int byteCount, bool flush,
					 out int charsUsed, out int bytesUsed, 
					out bool completed)
		{
			if (bytes == null || chars == null)
				throw new ArgumentNullException ();
			if (charCount < 0 || byteCount < 0)
				throw new ArgumentOutOfRangeException ();

			charsUsed = 0;
			bytesUsed = 0;
			completed = (charCount == 0);
			
			
			charsUsed = charCount;
			// Tries the whole input, then halves until the byte count fits: with 10 chars at one
			// byte each and byteCount 6, 10 fails and 5 fits, so 5 chars and 5 bytes are used and
			// completed is false. Both calls pass flush as false so no state is reset during the
			// search.
			while (charsUsed > 0) {
				if (GetByteCount (chars, charsUsed, false) <= byteCount) {
					bytesUsed = GetBytes (chars, charsUsed, bytes,
								byteCount, false);
					completed = (charsUsed == charCount);
					break;
				}
				
				charsUsed = charsUsed / 2;				
			}

			// Reset happens before the throw below, so flushing still clears state when nothing
			// fits.
			if (flush)
				Reset ();

			// If no char fits, nothing is produced and this
			// throws.
			if (charsUsed == 0 && charCount > 0)
				throw new ArgumentException ();
		}
		

		// Private data
		private Encoding encoding;
	}
}
