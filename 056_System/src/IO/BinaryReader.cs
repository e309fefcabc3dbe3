/*
 * Reads primitive values, byte arrays, characters and length-prefixed strings from a readable
 * Stream, decoding multi-byte numbers as little-endian whatever the host's byte order. Numeric
 * reads go through FillBuffer, which loops until the requested bytes sit in byteBuffer or throws
 * EndOfStreamException. Byte and char array reads instead return a shortened result when the
 * stream ends. All character reads funnel into ReadCharsInternal, which decodes with the encoding
 * given at construction, UTF-8 by default, and disposing the reader closes the underlying stream.
 */
using System;
using System.Text;

namespace System.IO
{
	public class BinaryReader : IDisposable {
		private Stream stream;
		private Encoding encoding;
		/// <summary>
		/// Scratch space for the numeric reads; eight bytes fits the widest value, and FillBuffer
		/// grows it if asked for more.
		/// </summary>
		private byte [] byteBuffer;
		/// <summary>
		/// Raw bytes staged by ReadCharsInternal, allocated at 256 bytes on first use and then
		/// reused.
		/// </summary>
		private byte [] charBytes;
		/// <summary>
		/// One-char target for Read(), created lazily and reused across calls.
		/// </summary>
		private char [] charBuffer1;

		public BinaryReader (Stream input) :
			this (input, Encoding.UTF8)
		{
		}

		public BinaryReader (Stream input, Encoding encoding)
		{
			// Both arguments are required and the stream must be readable; otherwise construction
			// throws before any field is set.
			if (input == null || encoding == null)
				throw new ArgumentNullException();
			if (!input.CanRead)
				throw new ArgumentException();

			stream = input;
			this.encoding = encoding;
			byteBuffer = new byte [8];
		}

		public virtual Stream BaseStream {
			get {
				return stream;
			}
		}

		public virtual void Close ()
		{
			Dispose (true);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Only a disposing call closes the stream; with false nothing happens, and Close and
			// Dispose both pass true.
			if (disposing && stream != null)
				stream.Close();
		}

		public void Dispose ()
		{
			Dispose (true);
		}

		public virtual int PeekChar ()
		{
			// Peeking has to rewind, so a non-seekable stream reports -1 as if it were at the end.
			if (!stream.CanSeek)
				return -1;

			// The character is decoded through Read and Position is then restored, so even a
			// multi-byte character is consumed and undone.
			long origPos = stream.Position;
			int ch = Read ();
			stream.Position = origPos;
			return ch;
		}

		public virtual int Read ()
		{
			if (charBuffer1 == null)
				charBuffer1 = new char [1];
			// Zero decoded characters means the stream ended, which is reported as -1 instead of
			// an exception.
			if (ReadCharsInternal(charBuffer1, 0, 1) == 0)
				return -1;
			return charBuffer1[0];
		}

		public virtual int Read(byte[] buffer, int index, int count)
		{
			return stream.Read (buffer, index, count);
		}

		public virtual int Read(char[] buffer, int index, int count)
		{
			return ReadCharsInternal (buffer, index, count);
		}

		public virtual bool ReadBoolean ()
		{
			int v = stream.ReadByte();
			if (v == -1)
				throw new EndOfStreamException ();
			// Any nonzero byte counts as true.
			return v == 0 ? false : true;
		}

		public virtual byte ReadByte ()
		{
			int b = stream.ReadByte();
			if (b == -1)
				throw new EndOfStreamException();
			return (byte) b;
		}

		public virtual byte[] ReadBytes (int count)
		{
			if (count < 0)
				throw new ArgumentOutOfRangeException ();
			byte[] ret = new byte [count];
			int index = 0;
			// Stream.Read may return fewer bytes than asked, so this loops; a zero read means end
			// of stream, and a trimmed copy follows, e.g. asking for 10 with 4 left gives a 4-byte
			// array.
			while (index < count) {
				int nread = stream.Read (ret, index, count - index);
				if (nread == 0)
					break;

				index += nread;
			}
			if (index != count) {
				byte[] tmp = new byte [index];
				Buffer.BlockCopy (ret, 0, tmp, 0, index);
				return tmp;
			}
			return ret;
		}

		public virtual char ReadChar ()
		{
			int c = Read();
			if (c == -1)
				throw new EndOfStreamException ();
			return (char) c;
		}

		public virtual char[] ReadChars (int count)
		{
			if (count < 0)
				throw new ArgumentOutOfRangeException();

			char[] ret = new char [count];
			int index = ReadCharsInternal (ret, 0, count);
			if (index != count) {
				char[] tmp = new char [index];
				// BlockCopy counts bytes and each char is two bytes, hence index * 2.
				Buffer.BlockCopy (ret, 0, tmp, 0, index * 2);
				return tmp;
			}
			return ret;
		}

		public unsafe virtual double ReadDouble() 
		{
			FillBuffer (8);

			double result;
			byte* pb = (byte*)&result;

			// Copies the little-endian stream bytes into the double's memory, reversing them on
			// big-endian hosts so both produce the same value.
			for (int i = 0; i < 8; i++) {
				if (BitConverter.IsLittleEndian)
					pb [i] = byteBuffer [i];
				else
					pb [i] = byteBuffer [7 - i];
			}

			return result;
		}
		
		public virtual short ReadInt16() 
		{
			FillBuffer (2);
			return (short) (byteBuffer[0] | byteBuffer[1] << 8);
		}


		public virtual int ReadInt32() 
		{
			FillBuffer (4);
			// Assembles little-endian: bytes 01 02 00 00 give 0x0201 = 513.
			return (int) byteBuffer[0] | (int)byteBuffer[1] << 8 | (int) byteBuffer[2] << 16 | (int) byteBuffer[3] << 24;
		}

		public virtual long ReadInt64() 
		{
			FillBuffer (8);
			// Each half is built as uint so lo is zero-extended when ORed into the long; a signed
			// int with its top bit set would fill the high 32 bits with ones.
			uint lo = (uint)(byteBuffer[0] | byteBuffer[1] << 8 | 
				byteBuffer[2] << 16 | byteBuffer[3] << 24);
			uint hi = (uint) (byteBuffer[4] | byteBuffer[5] << 8 |
				byteBuffer[6] << 16 | byteBuffer[7] << 24);
			return ((long)hi) << 32 | lo;
		}

		[CLSCompliant(false)]
		public virtual sbyte ReadSByte ()
		{
			// Reinterprets the byte, so 0xFF becomes -1.
			return (sbyte) ReadByte();
		}

		public virtual unsafe float ReadSingle () 
		{
			FillBuffer (4);
			float result;
			byte* pb = (byte*)&result;
			if (BitConverter.IsLittleEndian) {
				*pb++ = byteBuffer[0];
				*pb++ = byteBuffer[1];
				*pb++ = byteBuffer[2];
				*pb++ = byteBuffer[3];
			} else {
				*pb++ = byteBuffer[3];
				*pb++ = byteBuffer[2];
				*pb++ = byteBuffer[1];
				*pb++ = byteBuffer[0];
			}
			return result;
		}

		public virtual string ReadString ()
		{
			// The prefix goes straight to ReadChars, so it counts characters here, and a stream
			// that ends early yields a shorter string.
			int count = Read7BitEncodedInt ();
			char[] charBuf = ReadChars (count);
			return new string (charBuf);
		}

		[CLSCompliant(false)]
		public virtual ushort ReadUInt16 ()
		{
			FillBuffer(2);
			return (ushort) (byteBuffer[0] | byteBuffer[1] << 8);
		}

		[CLSCompliant(false)]
		public virtual uint ReadUInt32 ()
		{
			FillBuffer (4);
			return (uint) (byteBuffer[0] | 
					byteBuffer[1] << 8 |
					byteBuffer[2] << 16 |
					byteBuffer[3] << 24);
		}

		[CLSCompliant(false)]
		public virtual ulong ReadUInt64 ()
		{
			FillBuffer (8);
			uint lo = (uint)(byteBuffer[0] | byteBuffer[1] << 8 | 
				byteBuffer[2] << 16 | byteBuffer[3] << 24);
			uint hi = (uint) (byteBuffer[4] | byteBuffer[5] << 8 |
				byteBuffer[6] << 16 | byteBuffer[7] << 24);
			return ((ulong)hi) << 32 | lo;
		}

		protected virtual void FillBuffer (int count)
		{
			// The buffer only grows, so it can stay larger than count.
			if (byteBuffer == null || byteBuffer.Length < count)
				byteBuffer = new byte [count];
			int index = 0;
			while (index < count) {
				// Loops over partial reads; reaching the end midway throws, and the bytes already
				// read stay consumed.
				int nread = stream.Read (byteBuffer, index, count - index);
				if (nread == 0)
					throw new EndOfStreamException ();
				
				index += nread;
			}
		}

		protected internal int Read7BitEncodedInt ()
		{
			int ret = 0, shift = 0;
			// Each byte carries seven value bits, lowest group first, and a set high bit means
			// more follow; shift stops at 35, so a sixth byte is never read and FormatException is
			// thrown. Example: 0xAC 0x02 gives 0x2C | 0x02 << 7 = 44 + 256 = 300.
			while (shift != 35) {
				int b = ReadByte();
				if (b == -1)
					throw new EndOfStreamException();

				byte v = (byte) b;
				ret |= (v & 0x7f) << shift;
				shift += 7;
				if ((v & 0x80) == 0)
					return ret;
			}
			throw new FormatException ();
		}

		/* returns the number of characters actually read */
		private int ReadCharsInternal (char[] buffer, int index, int count)
		{
			int charsRead = 0;
			// Single-byte encodings take 1 byte per char and UnicodeEncoding 2; anything else,
			// including the default UTF-8, gets 0 and takes the byte-at-a-time path.
			int bytesPerChar = encoding.IsSingleByte ? 1: ((encoding is UnicodeEncoding) ? 2 : 0);
			if (bytesPerChar != 0) {
				int byteCount = count * bytesPerChar;
				if (charBytes == null || charBytes.Length < 256)
					charBytes = new byte [256];
				int bytesRead = 0;
				while (bytesRead < byteCount) {
					// Chunks hold at most 256 bytes: 300 UTF-16 chars need 600 bytes, read as 256,
					// 256 and 88.
					int nread = stream.Read (charBytes, 0, Math.Min (256, byteCount - bytesRead));
					if (nread == 0)
						break;

					charsRead += encoding.GetChars (charBytes, 0, nread, buffer, index + charsRead);
					bytesRead += nread;
				}
			} else {
				if (charBytes == null || charBytes.Length < 256)
					charBytes = new byte [256];
				Decoder decoder = encoding.GetDecoder ();
				char[] decoded = new char [2];
				while (charsRead < count) {
					// Feeds the decoder one byte at a time so no byte past the last needed
					// character is consumed; the Decoder carries partial sequences between calls,
					// and one byte can complete two chars, such as a surrogate pair.
					int nread = stream.Read (charBytes, 0, 1);
					if (nread == 0)
						break;
					int n = decoder.GetChars (charBytes, 0, nread, decoded, 0);
					for (int i = 0; i < n && charsRead < count; i++)
						buffer [index + charsRead++] = decoded [i];
				}
				encoding.GetDecoder ().Reset ();
			}
			return charsRead;
		}
	}
}
