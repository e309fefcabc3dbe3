/*
 * Encoder base that keeps one pending char between calls, with '\0' meaning none, and a count of
 * chars consumed in the current pass. Convert zeroes that count, lets the encoding's GetBytes
 * update it, and reports it as charsUsed.
 */
using System;

namespace System.Text {
	internal abstract class EncoderBase : Encoder {
		internal EncoderBase (Encoding encoding) : base (encoding) {
		}

		internal char RemainingChar {
			get {
				return remainingChar;
			}
			set {
				remainingChar = value;
			}
		}

		internal bool HasRemainingChar {
			// A pending '\0' cannot be told apart from no pending char.
			get { return remainingChar != '\0'; }
		}

		internal int ConvertedCharsCount {
			get {
				return convertedCharsCount;
			}
			set {
				convertedCharsCount = value;
			}
		}

		public override void Reset () {
			remainingChar = '\0';
			convertedCharsCount = 0;

			base.Reset ();
		}


		public override unsafe void Convert (char *chars, int charCount,
					 byte *bytes, int byteCount, bool flush,
					 out int charsUsed, out int bytesUsed, 
					out bool completed)
		{
			if (bytes == null || chars == null)
				throw new ArgumentNullException ();
			if (charCount < 0 || byteCount < 0)
				throw new ArgumentOutOfRangeException ();

			ConvertedCharsCount = 0;

			bytesUsed = Encoding.GetBytes (chars, charCount, bytes, byteCount, this);
			charsUsed = ConvertedCharsCount;
			completed = (charsUsed == charCount);

			if (flush)
				Reset ();
		}

		internal void ResetRemainingChar () {
			remainingChar = '\0';
		}

		char remainingChar;
		int convertedCharsCount;
	}
}
