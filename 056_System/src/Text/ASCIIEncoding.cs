/*
 * Implements US-ASCII (code page 20127) as a single-byte Encoding in which each char maps to one
 * byte and each byte to one char, so the count methods simply return their input sizes. The
 * internal pointer overrides of GetBytes and GetChars delegate to private loops that copy values
 * below 0x80 and substitute a replacement for anything else. GetEncoder returns a DefaultEncoder
 * and GetDecoder an ASCIIDecoder, both built around this instance.
 */
using System;
 
namespace System.Text {
	[Serializable]
	public class ASCIIEncoding : Encoding {
		private const int ASCII_CODE_PAGE = 20127;

		static EncodingInfo info = null;

		/// <summary>
		/// Built on the first read and reused afterwards; Encoding.GetEncodings and
		/// Encoding.GetEncodingInfo hand out this same object.
		/// </summary>
		internal static EncodingInfo Info {
			get {
				if (info == null) {
					info = new EncodingInfo (ASCII_CODE_PAGE, 
						"US-ASCII", "us-ascii");
				}
				
				return info;
			}
		}

		// constructors
		public ASCIIEncoding () : base (ASCII_CODE_PAGE) {}

		/// <summary>
		/// The argument is not read; Clone simply gets a fresh instance with the same code page.
		/// </summary>
		private ASCIIEncoding (ASCIIEncoding arg) : base (ASCII_CODE_PAGE)
		{}

 		public override bool IsSingleByte {
 			get {
 				return true;
 			}
  		}

		/// <summary>
		/// Returns the number of bytes required to encode a range of
		/// characters.
		/// </summary>
		public override int GetMaxByteCount(int charCount)
		{
			if (charCount < 0)
				throw new ArgumentOutOfRangeException ();

			return charCount;
		}

		public override int GetMaxCharCount (int byteCount)
		{
			if (byteCount < 0)
				throw new ArgumentOutOfRangeException ();

			return byteCount;
		}

		public override Encoder GetEncoder()
		{
			return new DefaultEncoder (this);
		}
		
		public override Decoder GetDecoder()
		{
			return new ASCIIDecoder (this);		
		}

		public override object Clone() 
		{
			return new ASCIIEncoding (this);
		}

		// GetByteCount (): implemented.
		internal override unsafe int GetByteCount (char* chars, int index, int count,
						Encoder encoder)
		{
			return count;
		}

		internal override unsafe int GetCharCount(byte* bytes, int index, int count, 
						Decoder decoder)
		{
			return count;
		}


		internal override unsafe int GetBytes(char* chars, int charCount, 
						byte* bytes, int byteCount, Encoder encoder)
		{
			return GetBytesInternal (chars, charCount, bytes, byteCount, encoder);
		}

		internal override unsafe int GetChars(byte* bytes, int byteCount, 
						char* chars, int charCount, Decoder decoder)
		{
		 	return GetCharsInternal (bytes, byteCount, chars, charCount, decoder);
		}

 		// The real guts of the ASCIIEncoding
 		private unsafe int GetBytesInternal (char *chars, int charCount, 
 						byte *bytes, int byteCount, Encoder encoder) 		
 		{
			if (bytes == null)
				throw new ArgumentNullException ();
			if (charCount < 0)
				throw new ArgumentOutOfRangeException ();
			if (byteCount < 0)
				throw new ArgumentOutOfRangeException ();
				
			// Writes only as many bytes as both buffers allow: with 5 chars and room for 3 bytes,
			// 3 are written and 3 returned. A char such as 0xE9 becomes the byte 0x3F ('?').
			int max = charCount < byteCount ? charCount : byteCount;
			for (int i = 0; i < max; ++i) {
				if (chars [0] < 0x80)
					bytes [0] = (byte) chars [0];
				else
					bytes [0] = (byte) '?';
				++chars;
				++bytes;
			}
 			return max;
 		}

 		private unsafe int GetCharsInternal (byte *bytes, int byteCount, 
 							char *chars, int charCount, Decoder decoder)
 		{ 
			if (bytes == null)
				throw new ArgumentNullException ();
			if (chars == null)
				throw new ArgumentNullException ();
			if (charCount < 0)
				throw new ArgumentOutOfRangeException ();
			// Rejecting byteCount above charCount means max below always equals byteCount.
			if (byteCount < 0 || byteCount > charCount)
				throw new ArgumentOutOfRangeException ();

			// Only the first char of the decoder's replacement string is used; with no decoder,
			// '?' stands in for bytes 0x80 and above, so byte 0xC3 decodes to '?'.
			char replacement = (decoder != null && 
					decoder.HasReplacementString) ? 
					decoder.ReplacementString [0] : '?';
			int max = charCount < byteCount ? charCount : byteCount;
			for (int i = 0; i < max; ++i) {
				char c = (char) bytes [0];
				chars[0] = c < 0x80 ? c : replacement;
				++bytes;
				++chars;
			}
			return max;
 		}

	}
}
