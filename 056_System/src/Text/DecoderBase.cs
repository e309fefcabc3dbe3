/*
 * Decoder base that carries decoding state between calls: a buffer of leftover bytes and a count
 * of bytes consumed in the current pass. Convert hands this object to the encoding's pointer-level
 * GetChars and then reads that count back, so an encoding that works with it must update
 * ConvertedBytes while decoding.
 */
using System;

namespace System.Text {
	internal abstract class DecoderBase : Decoder {
		internal DecoderBase (Encoding encoding) : base (encoding) {
		}

		internal DecoderBase (Encoding encoding, string replacementString) : base (encoding, replacementString) {
		}


		internal byte[] RemainingBytes {
			get {
				return remainingBytes;
			}
		}

		internal bool HasRemainingBytes {
			get {
				return (remainingBytes != null) && (remainingBytes.Length > 0);
			}
		}

		internal int ConvertedBytes {
			get {
				return convertedBytes;
			}
			set {
				convertedBytes = value;
			}
		}

		public override void Reset () {
			remainingBytes = null;
			convertedBytes = 0;

			base.Reset ();
		}

		public override unsafe void Convert (byte *bytes, int byteCount,
					   char *chars, int charCount, bool flush,
					   out int bytesUsed, out int charsUsed, 
					   out bool completed)
		{
			if (chars == null || bytes == null)
				throw new ArgumentNullException ();
			if (byteCount < 0 || charCount < 0)
				throw new ArgumentOutOfRangeException ();

			// Cleared first because bytesUsed is read from it after GetChars; if GetChars never
			// sets it, bytesUsed stays 0 and completed is false for any non-empty input.
			ConvertedBytes = 0;
			charsUsed = this.Encoding.GetChars (bytes, byteCount, 
					chars, charCount, this);

			bytesUsed = ConvertedBytes;
			completed = (bytesUsed == byteCount);

			// Reset runs after the outputs are computed, so flushing drops leftover bytes without
			// changing the reported counts.
			if (flush)
				Reset ();
		}

		internal void ResetRemainingBytes () {
			remainingBytes = null;
		}

		internal unsafe void SetRemainingBytes (byte* bytes, int count) {
			if (count < 0)
				throw new ArgumentOutOfRangeException ();
			if (bytes == null)
				throw new ArgumentNullException ();

			remainingBytes = new byte[count];
			for (int i = 0; i < count;  i++, bytes++) {
				remainingBytes[i] = *bytes;
			}
		}

		internal unsafe void SetRemainingBytes (byte byte0, byte* bytes, int count) {
			if (count < 0)
				throw new ArgumentOutOfRangeException ();
			if (bytes == null)
				throw new ArgumentNullException ();

			remainingBytes = new byte[count+1];
			remainingBytes[0] = byte0;

			for (int i = 0; i < count;  i ++, bytes++) {
				remainingBytes[i + 1] = *bytes;
			}
		}

		/// <summary>
		/// The stored order is byte0, then bytes2, then bytes1: with count1 = 2 and count2 = 1 the
		/// array is byte0, bytes2[0], bytes1[0], bytes1[1].
		/// </summary>
		internal unsafe void SetRemainingBytes (byte byte0, byte* bytes1,
				int count1, byte* bytes2, int count2) {
			if (count1 < 0)
				throw new ArgumentOutOfRangeException ();
			if (bytes1 == null)
				throw new ArgumentNullException ();
			if (bytes2 == null)
				throw new ArgumentNullException ();

			int count = count1 + count2;
			remainingBytes = new byte[count+1];
			remainingBytes[0] = byte0;
			
			for (int i = 0; i < count2; i ++) {
				remainingBytes[i + 1] = bytes2[i];
			}
			for (int i = 0; i < count1;  i ++, bytes1++) {
				remainingBytes[i + count2 + 1] = *bytes1;
			}
		}

	}
}
