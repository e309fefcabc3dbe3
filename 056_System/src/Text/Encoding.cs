/*
 * Abstract base for text encodings: holds an EncodingInfo chosen by code page and funnels every
 * public GetBytes, GetChars and count overload, whether for strings, arrays or pointers, into four
 * internal pointer-level abstract methods that subclasses implement. Array overloads check ranges,
 * pin the arrays and pass the remaining capacity of the output. Static properties lazily create
 * and cache one shared instance per supported encoding, and GetEncoding maps code pages and names
 * onto those instances through a fixed table of four entries.
 */
using System;
using System.Runtime.CompilerServices;

namespace System.Text {
	public abstract partial class Encoding : ICloneable {

		// **** Properties 

		// CodePage: implemented. 
		public virtual int CodePage {
			// info is set by the constructor, so this and the two name properties read the record
			// GetEncodingInfo chose for the code page.
			get { return info.CodePage; }
		}

		// EncodingName: implemented.
		public virtual string EncodingName {
			get { return info.DisplayName; }
		}

		// IsSingleByte is never true except for SBCS. 
		public virtual bool IsSingleByte {
			get { return false; }
		}

		// WebName: implemented.
		public virtual string WebName {
			get { return info.Name; }
		}

		// **** Methods 

		public virtual byte [] GetBytes (string s)
		{
			if (s == null)
				throw new ArgumentNullException ();
				
			// Copies the string to a char array and goes through the array overloads.
			return GetBytes (s.ToCharArray ());
		} 

		// GetBytes (char[]): implemented
		public virtual byte [] GetBytes (char[] chars)
		{
			if (chars == null)
				throw new ArgumentNullException ();
			
			return GetBytes (chars, 0, chars.Length);
		}

		public virtual unsafe byte [] GetBytes (char[] chars, int index, int count)
		{
			if (chars == null)
				throw new ArgumentNullException ();

			fixed (char *c = chars) {
				// Sizes the output exactly by counting first, then fills it, with no encoder state
				// in either call.
				int byte_count = GetByteCount (c, index, count, null);
				byte [] bytes = new byte [byte_count];
				fixed (byte *b = bytes)
					GetBytes (c + index, count, b, byte_count, null);
				return bytes;
			}
		}

		public virtual int GetBytes (string s, int charIndex, int charCount, byte[] bytes, int byteIndex)
		{
			if (s == null || bytes == null)
				throw new ArgumentNullException ();
			// Fails when the requested range runs past the end of s; for s of length 5, charIndex
			// 3 with charCount 3 throws.
			if (s.Length < charIndex + charCount)
				throw new ArgumentOutOfRangeException ();

			return GetBytes (s.ToCharArray (), charIndex, charCount, bytes, byteIndex);
		}

		[CLSCompliant(false)]
		public virtual unsafe int GetBytes (char* chars, int charCount, byte* bytes, int byteCount)
		{
			return GetBytes (chars, charCount, bytes, byteCount, null);
		}

		// GetString (byte []): implemented
		public virtual string GetString (byte [] bytes)
		{
			if (bytes == null)
				throw new ArgumentNullException ();

			return GetString (bytes, 0, bytes.Length);
		}

		// GetString (byte [], int, int): implemented
		public virtual string GetString (byte [] bytes, int index, int count)
		{
			// GetChars sizes the char array with GetCharCount, so the string has exactly the
			// decoded length.
			return new String (GetChars (bytes, index, count));
		}

		// GetChars (byte[]): implemented
		public virtual char[] GetChars (byte[] bytes)
		{
			if (bytes == null)
				throw new ArgumentNullException ();
			
			return GetChars (bytes, 0, bytes.Length);
		}
		
		public virtual char[] GetChars (byte[] bytes, int index, int count)
		{
			if (bytes == null)
				throw new ArgumentNullException ();
			// For 8 bytes, index 6 with count 3 exceeds the array and throws.
			if (bytes.Length < index + count)
				throw new ArgumentOutOfRangeException ();

			int char_count = GetCharCount (bytes, index, count);
			char[] chars = new char [char_count];
			
			GetChars (bytes, index, count, chars, 0);
			
			return chars;
		}

		[CLSCompliant(false)]
		public virtual unsafe int GetChars (byte* bytes, int byteCount, char* chars, int charCount) {
			// Unlike the other overloads this passes a newly made decoder rather than null, or
			// null when GetDecoder's result is not a DecoderBase.
			return GetChars (bytes, byteCount, chars, charCount, GetDecoder () as DecoderBase);
		}

		// GetByteCount (char []): implemented
		public virtual int GetByteCount (char[] chars)
		{
			if (chars == null)
				throw new ArgumentNullException ();
			
			return GetByteCount (chars, 0, chars.Length);
		}
		
		// GetByteCount (string): implemented
		public virtual int GetByteCount (string s)
		{
			if (s == null)
				throw new ArgumentNullException ();

			return GetByteCount (s.ToCharArray (), 0, s.Length);
		}

		// GetCharCount (byte[]): implemented
		[CLSCompliant(false)]
		public virtual int GetCharCount (byte [] bytes)
		{
			if (bytes == null)
				throw new ArgumentNullException ();

			return GetCharCount (bytes, 0, bytes.Length);
		}

		// GetCharCount (byte*, int): implemented
		[CLSCompliant(false)]
		public virtual unsafe int GetCharCount (byte*bytes, int count)
		{
			return GetCharCount (bytes, 0, count, null);
		}

		public virtual Encoder GetEncoder ()
		{
			return new DefaultEncoder (this);
		}
		
		public virtual Decoder GetDecoder ()
		{
			return new DefaultDecoder (this);
		}
		
		// GetPreamble: implemented
		public virtual byte [] GetPreamble ()
		{
			// Returns the one shared empty array, not a new one per call.
			return s_emptyByteArray;
		}

		// IsAlwaysNormalized
		public virtual bool IsAlwaysNormalized ()
		{
			return false;
		}

		// IsAlwaysNormalized
		public virtual bool IsAlwaysNormalized (NormalizationForm form)
		{
			return false;
		}

		public override bool Equals(object value) 
		{
			// Equality rests on code page alone, so any two encodings with the same code page
			// compare equal whatever their other settings.
			Encoding enc = value as Encoding;
			if (enc == null) return false;
			
			return (this.CodePage == enc.CodePage);
		}

		public virtual unsafe int GetByteCount (char[] chars, int index, int count)
		{
			if (chars == null)
				throw new ArgumentNullException();
			if (chars.Length < index + count)
				throw new ArgumentOutOfRangeException ();

			fixed (char* ptr = chars) {
				return GetByteCount (ptr, index, count, null);
			}
		}

		public virtual unsafe int GetCharCount (byte[] bytes, int index, int count)
		{
			if (bytes == null)
				throw new ArgumentNullException();
			if (bytes.Length < index + count)
				throw new ArgumentOutOfRangeException ();

			fixed (byte* ptr = bytes) {
				return GetCharCount (ptr, index, count, null);
			}
		}

		public virtual unsafe int GetBytes (char[] chars,
							int charIndex, int charCount, 
							byte[] bytes, int byteIndex) {
			if (chars == null || bytes == null)
				throw new ArgumentNullException();
			if (chars.Length < charIndex + charCount)
				throw new ArgumentOutOfRangeException ();

			fixed (char * charPtr = chars) {
				fixed (byte * bytePtr = bytes) {
					return GetBytes (charPtr + charIndex, charCount,
							bytePtr + byteIndex, bytes.Length - byteIndex, null);
				}
			}
		}

		public virtual unsafe int GetChars (byte[] bytes,
							int byteIndex, int byteCount, 
							char[] chars, int charIndex) {
			if (chars == null || bytes == null)
				throw new ArgumentNullException();
			if (bytes.Length < byteIndex + byteCount)
				throw new ArgumentOutOfRangeException ();

			fixed (char * charPtr = chars) {
				fixed (byte * bytePtr = bytes) {
					return GetChars (bytePtr + byteIndex, byteCount,
							charPtr + charIndex, chars.Length - charIndex, null);
				}
			}
		}

		//
		// Static Members
		//
		public static Encoding UTF8
		{
			get {
				if (s_utf8Encoding == null) {
					// Created on first read and cached; later reads return the same instance.
					s_utf8Encoding = new UTF8Encoding (true, false);
				}

				return s_utf8Encoding;
			}
		}

		public static Encoding Default
		{
			get {
				// A separate cached UTF8Encoding from the UTF8 property, built with different
				// constructor arguments, so UTF8 and Default are distinct objects.
				if (s_utf8NoBOMEncoding == null) {
					s_utf8NoBOMEncoding = new UTF8Encoding (false, true);
				}

				return s_utf8NoBOMEncoding;
			}
		}

		public static Encoding ASCII
		{
			get {
				if (s_asciiEncoding == null) {
					s_asciiEncoding = new ASCIIEncoding ();
				}					
					
				return s_asciiEncoding;
			}
		}

		public static Encoding Unicode
		{
			get {
				if (s_unicodeEncoding == null) {
					// false here and true for BigEndianUnicode give two distinct cached instances.
					s_unicodeEncoding = new UnicodeEncoding (false);
				}

				return s_unicodeEncoding;
			}
		}

		public static Encoding BigEndianUnicode
		{
			get {
				if (s_bigEndianUnicodeEncoding == null) {
					s_bigEndianUnicodeEncoding = new UnicodeEncoding (true);
				}

				return s_bigEndianUnicodeEncoding;
			}
		}

		public static byte [] Convert (Encoding sourceEncoding, Encoding destinationEncoding, byte [] bytes)
		{
			// Decodes fully with the source encoding into a char array, then encodes that array
			// with the destination.
			return destinationEncoding.GetBytes (sourceEncoding.GetChars (bytes));
		}

		public static byte [] Convert (Encoding sourceEncoding, Encoding destinationEncoding, byte [] bytes, int index, int count)
		{
			return destinationEncoding.GetBytes (sourceEncoding.GetChars (bytes, index, count));
		}

		public static Encoding GetEncoding (int codepage)
		{
			// Only 1200, 1201, 20127 and 65001 resolve; 1252 and 0 throw NotImplementedException
			// and any other in-range value NotSupportedException. For example 20127 returns the
			// same object as the ASCII property.
			if (codepage < 0 || codepage > 65535)
				throw new ArgumentOutOfRangeException ();

			switch (codepage) {
			case 1200:
				return Unicode;
			case 1201:
				return BigEndianUnicode;
			case 20127:
				return ASCII;
			case 65001:
				return UTF8;
			case 1252:
			case 0:
				throw new NotImplementedException ();
			default:
				throw new NotSupportedException ();
			}
		}	

		public static EncodingInfo [] GetEncodings ()
		{
			// Built once; every later call returns the same array object.
			if (s_encodingInfoCache != null) {
				return s_encodingInfoCache;
			}

			int i = 0;

			// Four slots filled in order: the UTF8Encoding record, the ASCIIEncoding record, then
			// the two UnicodeEncoding records.
			s_encodingInfoCache = new EncodingInfo [4];

			s_encodingInfoCache [i++] = UTF8Encoding.Info;
			s_encodingInfoCache [i++] = ASCIIEncoding.Info;
			s_encodingInfoCache [i++] = UnicodeEncoding.Info;
			s_encodingInfoCache [i++] = UnicodeEncoding.BigEndianInfo; 
			
			return s_encodingInfoCache;
		}

		public static Encoding GetEncoding (string name)
		{
			EncodingInfo [] encodings = GetEncodings ();

			for (int i = 0; i < encodings.Length; ++i) {
				// string.Equals is case-sensitive: "US-ASCII" finds ASCII but "us-ascii" does not,
				// and a null name matches nothing and ends in ArgumentException.
				if (encodings [i].Name.Equals (name)) {
					// Goes back through GetEncoding(int), so the result is the cached shared
					// instance.
					return encodings[i].GetEncoding ();
				}
			}

			throw new ArgumentException ();
		}

		static EncodingInfo GetEncodingInfo (int codepage)
		{
			if (codepage < 0 || codepage > 65535)
				throw new ArgumentOutOfRangeException ();

			// Same table as GetEncoding(int); since the constructor calls this, building an
			// Encoding for an unmapped code page throws.
			switch (codepage) {
			case 1200:
				return UnicodeEncoding.Info;
			case 1201:
				return UnicodeEncoding.BigEndianInfo;
			case 20127:
				return ASCIIEncoding.Info;
			case 65001:
				return UTF8Encoding.Info;
			case 1252:
			case 0:
				throw new NotImplementedException ();
			default:
				throw new NotSupportedException ();
			}
		}	

		EncodingInfo info;

		// **** .ctors 
		protected Encoding(int codepage)
		{
			// Throws for any code page GetEncodingInfo does not map.
			this.info = GetEncodingInfo (codepage);
		}

		protected Encoding(Encoding arg)
		{
			// Shares the source's info record instead of looking it up again.
			this.info = arg.info;
		}

		//
		// Internal
		//
		protected internal static readonly byte [] s_emptyByteArray = new byte [0];

		//
		// Abstracts (required to overriden by subclass)
		//
		public abstract int GetMaxByteCount(int charCount);
		public abstract int GetMaxCharCount(int byteCount);
		/// <summary>
		/// All public overloads end in these; callers pass a null encoder or decoder when no
		/// streaming state is involved.
		/// </summary>
		internal abstract unsafe int GetBytes(char* chars, int charCount, 
							byte* bytes, int byteCount, Encoder encoder);
		internal abstract unsafe int GetChars(byte* bytes, int byteCount, 
							char* chars, int charCount, Decoder decoder); 
		internal abstract unsafe int GetByteCount(char* chars, int index, int count, 
							Encoder encoder);
		internal abstract unsafe int GetCharCount(byte* bytes, int index, int count, 
							Decoder decoder);

		// Static Members
		private static EncodingInfo[] s_encodingInfoCache;
		private static UTF8Encoding s_utf8Encoding;
		private static UTF8Encoding s_utf8NoBOMEncoding;
		private static ASCIIEncoding s_asciiEncoding;
		private static UnicodeEncoding s_unicodeEncoding;
		private static UnicodeEncoding s_bigEndianUnicodeEncoding;
	}
}
