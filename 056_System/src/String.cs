/*
 * Implements the runtime's string type over a fixed memory layout: two 16-bit counters followed
 * directly by the UTF-16 characters, which GetHashCode reaches by stepping past m_len. The public
 * constructors throw NotSupportedException, while private static Create overloads with matching
 * parameters build the strings. Most methods that produce a string first check the total length
 * against MaxLength, then allocate with GCInternal.Newstr, get the buffer through begin() and fill
 * it with GCInternal.memcpy or a per-char loop. Split and Replace are built on IndexOf and
 * Substring, and Format runs GetFormatDelimiter, ParsePlaceholder and HandleFormat for each
 * placeholder. Instances are not changed after creation except through the internal
 * InternalSetChar and InternalSetLength helpers.
 */
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Text;

namespace System {

	public sealed partial class String : IComparable, IConvertible, ICloneable, IComparable<string>, IEquatable<string>, IEnumerable<char>, IEnumerable
	{
		// A constant that represents the maximum length of the string type
		internal const ushort MaxLength = 0xFFFF;

		/// <summary>
		/// Assigned once in the static constructor. Many methods return this shared instance for
		/// empty results instead of allocating a new string.
		/// </summary>
		public static readonly string Empty;

		//
		// ******** DO NOT ADD OR CHANGE INSTANCE FIELDS !!! *********
		//
		ushort m_cap;
		/// <summary>
		/// Backs Length. GetHashCode reads the characters from the memory directly after this
		/// field, so the field order and position matter to every pointer-based method here.
		/// </summary>
		ushort m_len;  // (actually, at the end of string there is 0 char)

		static String()
		{
			Empty = "";
		}

		/// <summary>
		/// Direct construction is rejected; the private Create overload with the same parameters
		/// builds this kind of string.
		/// </summary>
		public String(char c, int count) {
			throw new NotSupportedException();
		}

		/// <summary>
		/// Allocates count chars and writes c into each one. For c 'x' and count 3, the loop runs
		/// three times and the result has Length 3.
		/// </summary>
		private static unsafe String Create(char c, int count)
		{
			// ASCII optimisation is negligible

			if((uint) count > MaxLength) {
				throwArgumentOutOfRangeException();
			}

			String ret = null;

			ret = GCInternal.Newstr((uint) count);

			char *data = ret.begin();
			for(int i = 0; i < count; ++i, data++) {
				*data = c;
			}

			return ret;
		}

		public String(char[] c)
        {
			throw new NotSupportedException();
		}

		/// <summary>
		/// A null array yields the shared Empty instead of throwing. Otherwise the whole array is
		/// copied in a single memcpy.
		/// </summary>
		private static unsafe String Create(char [] c) {
			String ret = Empty;

			if(c != null) {
				int count = c.Length;
				if(count > MaxLength) {
					throwArgumentOutOfRangeException();
				}

				ret = GCInternal.Newstr((uint) count);

				char *dest = ret.begin();
				char *source = (char *) c.Begin();

				// memcpy takes a byte count, and each char is two bytes, hence count * 2.
				GCInternal.memcpy(dest, source, (uint) (count * 2));
			}

			return ret;
		}

		public String(char [] c, int startIndex, int count)
        {
			throw new NotSupportedException();
		}

		/// <summary>
		/// Checks that startIndex + count fits inside the array and that count is within MaxLength,
		/// then copies starting at c.Begin() offset by startIndex. A null array returns Empty
		/// before any index is looked at.
		/// </summary>
		private static unsafe String Create(char [] c, int startIndex, int count)
		{
			String ret = Empty;
			if(c != null) {
				if(c.Length < count + startIndex || (uint) count > MaxLength) {
					throw new ArgumentOutOfRangeException();
				}

				ret = GCInternal.Newstr((uint) count);

				char *dest = ret.begin();
				char *src = (char *) c.Begin() + startIndex;
				
				GCInternal.memcpy(dest, src, (uint) (count * 2));
			}

			return ret;
		}

		[CLSCompliant(false)]
		public unsafe String(char * value, int startIndex, int count)
        {
			throw new NotSupportedException();
		}

		/// <summary>
		/// A raw pointer carries no length, so only count is range-checked here. The chars are
		/// copied from c + startIndex, and a null pointer yields Empty.
		/// </summary>
		private static unsafe String Create(char * c, int startIndex, int count)
		{
			String ret = Empty;

			if(c != null) {
				if((uint) count > MaxLength) {
					throw new ArgumentOutOfRangeException();
				}

				ret = GCInternal.Newstr((uint) count);

				char *dest = ret.begin();
				char *src = c + startIndex;

				GCInternal.memcpy(dest, src, (uint) (count * 2));
			}

			return ret;
		}

                [CLSCompliant(false)]
		public unsafe String(sbyte* value)
        {
			throw new NotSupportedException();
		}

		/// <summary>
		/// Measures a zero-terminated byte sequence by counting up to the first zero byte, then
		/// delegates with a null encoding, so each byte becomes one char. For a three-byte buffer
		/// whose third byte is zero, len is 2.
		/// </summary>
		private static unsafe String Create(sbyte* value)
		{
			if(value == null) {
				throw new ArgumentNullException();
			}

			// find out the buffer size
			int len = 0;

			for(sbyte *temp = value; *temp != 0; temp++) {
				len++;
			}

			return Create(value, 0, len, null);
		}

                [CLSCompliant(false)]
		public unsafe String(sbyte* value, int startIndex,
				int length)
        {
			throw new NotSupportedException();
		}

		/// <summary>
		/// Delegates with a null encoding, which gives a widening copy of one char per byte.
		/// </summary>
		private static unsafe String Create(sbyte* value, int startIndex,
				int length)
		{
			return Create(value, startIndex, length, null);
		}

                [CLSCompliant(false)]
		public unsafe String(sbyte* input, int index, int count,
			Encoding encoding) {
			throw new NotSupportedException();
		}

		/// <summary>
		/// With no encoding, each byte is widened as unsigned. With an encoding, GetCharCount sizes
		/// the result first and GetChars decodes into it, so the final Length can differ from
		/// count.
		/// </summary>
		private static unsafe String Create(sbyte* input, int index, int count,
			Encoding encoding)
		{
			String ret = Empty;

			if(input == null) {
				throw new ArgumentNullException();
			}

			if(count < 0 || count > MaxLength) {
				throw new ArgumentOutOfRangeException();
			}

			int length = count;

			if(encoding != null) {
				// A multi-byte encoding can produce fewer chars than bytes, so the allocation uses
				// the decoded count rather than count.
				length = encoding.GetCharCount((byte *) (input + index), count);
			}

			ret = GCInternal.Newstr((uint) length);

			char *dest = ret.begin();

			if(encoding == null) {
				// The (byte) cast comes before widening, so an sbyte of -23 becomes char 233 and
				// is not sign-extended.
				for(int i = 0; i < count; i++) {
					*((ushort*)dest) = ((ushort)(byte)input[index + i]);
					dest++;
				}
			} else {
				encoding.GetChars((byte *) (input + index), count, dest, length);
			}

			return ret;
		}

		public static bool IsNullOrEmpty(string value)
		{
			return (value == null || value.Length == 0);
		}

		/// <summary>
		/// Builds a separate string object with the same chars, using the pointer Create overload
		/// over the whole length.
		/// </summary>
		public static unsafe string Copy (string str)
		{
			return Create(str.begin(), 0, str.Length);
		}

		/// <summary>
		/// Passing Int32.MaxValue as the length lets the Math.Min calls in the five-argument
		/// overload clamp each side to the chars it has left.
		/// </summary>
		public static int CompareOrdinal(string strA, string strB)
		{
			return CompareOrdinal (strA, 0, strB, 0, Int32.MaxValue);
		}

		/// <summary>
		/// Rejects negative indexes or length, and indexes past the end. Each side's length is then
		/// clamped to what remains after its index: for "abc" from index 1 with length 10, lenA is
		/// Math.Min(10, 2) = 2. The two clamped ranges go to CompareOrdinalUnchecked with
		/// ignoreCase false.
		/// </summary>
		public static int CompareOrdinal(string strA, int indexA, string strB, int indexB, int length)
		{
			if(indexA > strA.Length || indexB > strB.Length || indexA < 0 || indexB < 0 || length < 0)
				throw new ArgumentOutOfRangeException();

			int lenA = Math.Min (length, strA.m_len - indexA);
			int lenB = Math.Min (length, strB.m_len - indexB);

			return CompareOrdinalUnchecked (strA, indexA, lenA, strB, indexB, lenB, false);
		}

		/// <summary>
		/// Null sorts before any string, and two nulls compare equal. Otherwise each side is
		/// clamped as in CompareOrdinal and both ranges are passed to CompareOrdinalUnchecked
		/// together with ignoreCase.
		/// </summary>
		public static int Compare (string strA, int indexA, string strB, int indexB, int maxLength, bool ignoreCase, System.Globalization.CultureInfo cultureInfo)
		{
			if (strA == null && strB == null)
				return 0;
			if (strA == null)
				return -1;
			if (strB == null)
				return 1;

			int lenA = Math.Min (maxLength, strA.m_len - indexA);
			int lenB = Math.Min (maxLength, strB.m_len - indexB);

			return CompareOrdinalUnchecked (strA, indexA, lenA, strB, indexB, lenB, ignoreCase);
		}

		/// <summary>
		/// The shorter Compare overloads all lead to the seven-argument Compare. Where the caller
		/// gives no values, they default ignoreCase to false and the culture to the current
		/// culture.
		/// </summary>
		public static int Compare(string strA, string strB)
        {
			return Compare(strA, strB, false, CultureInfo.CurrentCulture);
		}

		public static int Compare(string strA, int indexA, string strB, int indexB, int length, bool ignoreCase) {
			return Compare(strA, indexA, strB, indexB, length, ignoreCase, CultureInfo.CurrentCulture);
		}

		public static int Compare(string strA, string strB, bool ignoreCase)
        {
			return Compare(strA, strB, ignoreCase, CultureInfo.CurrentCulture);
		}

		public static int Compare(string strA, int indexA, string strB, int indexB, int length)
        {
			return Compare(strA, indexA, strB, indexB, length, false, CultureInfo.CurrentCulture);
		}

		public static int Compare(string strA, string strB, bool ignoreCase, CultureInfo cultureInfo)
        {
			return Compare(strA, 0, strB, 0, int.MaxValue, ignoreCase, cultureInfo);
		}

		/// <summary>
		/// Rejects values outside the six StringComparison members (0 to 5), then applies the null
		/// ordering. Each member then maps to an ignoreCase flag and a culture for the
		/// seven-argument Compare; both ordinal members use the invariant culture.
		/// </summary>
		public static int Compare(string strA, int indexA, string strB, int indexB, int length, StringComparison comparison)
		{
			if((int) comparison < 0 || (int) comparison > 5)
				throw new ArgumentException();

			if(strA==null && strB==null)
				return 0;
			if(strA==null)
				return -1;
			if(strB==null)
				return 1;

			switch (comparison)
			{
				case StringComparison.CurrentCulture:
					return Compare(strA, indexA, strB, indexB, length, false, CultureInfo.CurrentCulture);
				case StringComparison.InvariantCulture:
					return Compare(strA, indexA, strB, indexB, length, false, CultureInfo.InvariantCulture);
				case StringComparison.Ordinal:
					return Compare(strA, indexA, strB, indexB, length, false, CultureInfo.InvariantCulture);
				case StringComparison.InvariantCultureIgnoreCase:
					return Compare(strA, indexA, strB, indexB, length, true, CultureInfo.InvariantCulture);
				case StringComparison.CurrentCultureIgnoreCase:
					return Compare(strA, indexA, strB, indexB, length, true, CultureInfo.CurrentCulture);
				case StringComparison.OrdinalIgnoreCase:
					return Compare(strA, indexA, strB, indexB, length, true, CultureInfo.InvariantCulture);
				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Follows the same shape as the indexed overload, except that Ordinal goes through
		/// CompareTo and OrdinalIgnoreCase passes a null culture.
		/// </summary>
		public static int Compare(string strA, string strB, StringComparison comparison)
		{
			if((int) comparison < 0 || (int) comparison > 5)
				throw new ArgumentException();

			if(strA==null && strB==null)
				return 0;
			if(strA==null)
				return -1;
			if(strB==null)
				return 1;

			switch (comparison)
			{
				case StringComparison.CurrentCulture:
					return Compare(strA, strB, false, CultureInfo.CurrentCulture);
				case StringComparison.InvariantCulture:
					return Compare(strA, strB, false, CultureInfo.InvariantCulture);
				case StringComparison.Ordinal:
					return strA.CompareTo(strB);
				case StringComparison.InvariantCultureIgnoreCase:
					return Compare(strA, strB, true, CultureInfo.CurrentCulture);
				case StringComparison.CurrentCultureIgnoreCase:
					return Compare(strA, strB, true, CultureInfo.CurrentCulture);
				case StringComparison.OrdinalIgnoreCase:
					return Compare(strA, strB, true, null);
				default:
					throw new ArgumentException();
			}
		}

		public static string Join(string separator, string[] value)
		{
			return Join(separator, value, 0, value.Length);
		}

		/// <summary>
		/// Sizes the result in one pass, counting one separator between each pair of the count
		/// elements and treating null elements as empty. It then copies elements and separators
		/// into a single allocation. For separator ", " and {"a", null, "bc"}, str_count is 2*2 + 1
		/// + 0 + 2 = 7, giving "a, , bc".
		/// </summary>
		public static unsafe string Join(string separator, string[] values, int startIndex, int count)
		{
			if (values == null)
				throw new ArgumentNullException ();
			if (startIndex < 0 || count < 0)
				throw new ArgumentOutOfRangeException ();
			if (startIndex + count > values.Length)
				throw new ArgumentOutOfRangeException ();

			// A null separator acts as empty, so the elements are simply concatenated.
			if(separator == null) {
				separator = Empty;
			}

			// count 0 returns Empty before anything is allocated.
			if (count == 0 || values.Length == 0)
				return string.Empty;

			// Calc total length
			int str_count = (count - 1) * separator.Length;
			for (int i = startIndex; i < startIndex + count; i ++) {
				if (values [i] != null)
					str_count += values [i].m_len;
			}

			// The total is checked before allocating, because m_len could not hold anything
			// larger.
			if((uint) str_count > MaxLength) {
				throw new ArgumentOutOfRangeException();
			}

			// Allocate
			String ret = null;
			ret = GCInternal.Newstr((uint) str_count);

			// Prepare variables
			char* dest = ret.begin();
			char* sep_src  = separator.begin();

			int start_pos = 0;

			// Main loop
			for (int i = startIndex; i < startIndex + count; i++) {
				// A null element adds no chars but is still followed by a separator, which matches
				// the length computed above.
				String value = values [i] ?? Empty;
				char* src_0 = value.begin();

				GCInternal.memcpy (dest + start_pos, src_0, value.m_len * 2u);
				start_pos += value.m_len;

				// No separator follows the last element, which is why the total counts only count
				// - 1 separators.
				if(i < startIndex + count - 1)
				{
					GCInternal.memcpy (dest + start_pos, sep_src, separator.m_len * 2u);
					start_pos += separator.m_len;
				}
			}

			return ret;
		}

		public static bool operator == (string a, string b)
		{
			return string.Equals (a, b);
		}

		public static bool operator != (string a, string b)
		{
			return ! string.Equals (a, b);
		}
				
		public int Length {
			get {
				return m_len;
			}
		}

		/// <summary>
		/// Returns Empty both for a null argument and for an object whose ToString returns null, so
		/// the result is never null.
		/// </summary>
		public static string Concat(object arg0)
		{
			string result = Empty;

			if(arg0 != null) {
				result = arg0.ToString();

				if(result == null) {
					result = Empty;
				}
			}

			return result;
		}

		/// <summary>
		/// Null arguments become Empty. A ToString that returns null is also harmless, because
		/// Concat(string, string) skips null parts.
		/// </summary>
		public static string Concat(object arg0, object arg1)
		{
			if (arg0 == null && arg1 == null)
				return Empty;

			string str0 = Empty;
			string str1 = Empty;

			if (arg0 != null)
				str0 = arg0.ToString ();

			if (arg1 != null)
				str1 = arg1.ToString ();

			return Concat(str0, str1);
		}

		public static string Concat(object arg0, object arg1, object arg2)
		{
			if (arg0 == null && arg1 == null && arg2 == null)
				return Empty;

			string str0 = Empty;
			string str1 = Empty;
			string str2 = Empty;

			if (arg0 != null)
				str0 = arg0.ToString ();

			if (arg1 != null)
				str1 = arg1.ToString ();

			if (arg2 != null)
				str2 = arg2.ToString ();

			return Concat(str0, str1, str2);
		}

		/// <summary>
		/// Converts each argument with ToString, with null elements becoming Empty, and joins them
		/// through Concat(string[]). A null array throws, but null elements do not.
		/// </summary>
		public static string Concat(params object[] args)
		{
			if(args == null) {
				throw new ArgumentNullException();
			}

			int num = args.Length;
			string [] strArray = new string[num];

			for(int i = 0; i < num; i++) {
				strArray[i] = (args[i] == null) ? Empty : args[i].ToString();
			}

			return Concat(strArray);
		}

		/// <summary>
		/// Works in two passes: first it sums the lengths of the non-null entries, then it
		/// allocates once and copies each entry at a running offset. For {"ab", null, "c"},
		/// totalLen is 3 and the copies land at offsets 0 and 2. If every entry is null or empty,
		/// the shared Empty is returned and nothing is allocated.
		/// </summary>
		public static unsafe string Concat(params string[] values)
		{
			if(values == null) {
				throw new ArgumentNullException();
			}

			string retval = Empty;
			int totalLen = 0;

			for(int i = 0; i < values.Length; ++i) {
				if(values[i] != null) {
					totalLen += values[i].Length;
				}
			}

			if(totalLen > 0) {
				if((uint) totalLen > MaxLength) {
					throw new ArgumentOutOfRangeException();
				}

				retval = GCInternal.Newstr((uint) totalLen);
				char *dest = retval.begin();
				char *src = null;
				uint offset = 0;

				for(int i = 0 ; i < values.Length; ++i) {
					if(values[i] != null) {
						src = values[i].begin();
						uint len = values[i].m_len;

						GCInternal.memcpy(dest + offset, src, len * 2);

						offset += len;
					}
				}
			}

			return retval;
		}

		/// <summary>
		/// Uses the same sum, check, allocate and copy pattern as the array overload. dest moves
		/// past each copied part so the next part lands right after it. Each part is at most 65535
		/// chars, so the int sum cannot overflow before the MaxLength check.
		/// </summary>
		public static unsafe string Concat(string str0, string str1, string str2, string str3)
		{
			string retval = Empty;
			int totalLen = 0;

			if(str0 != null) {
				totalLen += str0.m_len;
			}

			if(str1 != null) {
				totalLen += str1.m_len;
			}

			if(str2 != null) {
				totalLen += str2.m_len;
			}

			if(str3 != null) {
				totalLen += str3.m_len;
			}

			if(totalLen > 0) {
				if((uint) totalLen > MaxLength) {
					throw new ArgumentOutOfRangeException();
				}

				retval = GCInternal.Newstr((uint) totalLen);

				char *dest = retval.begin();
				char *src = null;

				if(str0 != null) {
					src = str0.begin();

					GCInternal.memcpy(dest, src, str0.m_len * 2u);

					dest += (str0.m_len);
				}

				if(str1 != null) {
					src = str1.begin();

					GCInternal.memcpy(dest, src, str1.m_len * 2u);

					dest += (str1.m_len);
				}

				if(str2 != null) {
					src = str2.begin();

					GCInternal.memcpy(dest, src, str2.m_len * 2u);

					dest += (str2.m_len);
				}

				if(str3 != null) {
					src = str3.begin();

					GCInternal.memcpy(dest, src, str3.m_len * 2u);

					dest += (str3.m_len);
				}
			}

			return retval;
		}


		/// <summary>
		/// Three-part version of the same pattern; null parts add no length and are skipped when
		/// copying.
		/// </summary>
		public static unsafe string Concat(string str0, string str1, string str2)
		{
			int totalLen = 0;
			string retval = Empty;

			if(str0 != null) {
				totalLen += str0.m_len;
			}

			if(str1 != null) {
				totalLen += str1.m_len;
			}

			if(str2 != null) {
				totalLen += str2.m_len;
			}

			if(totalLen > 0) {
				if((uint) totalLen > MaxLength) {
					throw new ArgumentOutOfRangeException();
				}

				retval = GCInternal.Newstr((uint) totalLen);

				char *dest = retval.begin();
				char *src = null;

				if(str0 != null) {
					src = str0.begin();
					GCInternal.memcpy(dest, src, str0.m_len * 2u);

					dest += (str0.m_len);
				}

				if(str1 != null) {
					src = str1.begin();

					GCInternal.memcpy(dest, src, str1.m_len * 2u);

					dest += (str1.m_len);
				}

				if(str2 != null) {
					src = str2.begin();

					GCInternal.memcpy(dest, src, str2.m_len * 2u);

					dest += (str2.m_len);
				}
			}

			return retval;
		}

		/// <summary>
		/// The new string is returned inside the branch. When both parts are null or empty, Empty
		/// is returned, so joining two empty strings allocates nothing.
		/// </summary>
		public static unsafe string Concat(string str0, string str1)
		{
			int totalLen = 0;

			if(str0 != null) {
				totalLen += str0.m_len;
			}

			if(str1 != null) {
				totalLen += str1.m_len;
			}

			if(totalLen > 0) {
				if((uint) totalLen > MaxLength) {
					throw new ArgumentOutOfRangeException();
				}


				string retval = GCInternal.Newstr((uint) totalLen);

				char *dest = retval.begin();
				char *src = null;

				if(str0 != null) {
					src = str0.begin();

					GCInternal.memcpy(dest, src, str0.m_len * 2u);

					dest += (str0.m_len);
				}

				if(str1 != null) {
					src = str1.begin();

					GCInternal.memcpy(dest, src, str1.m_len * 2u);

					dest += (str1.m_len);
				}

				return retval;
			}

			return Empty;
		}

		//
		// object overrides
		//
		public override bool Equals(object obj)
		{
			// null and non-string objects are never equal to a string; a string argument goes on
			// to the string overload of Equals.
			if(obj == null) {
				return false;
			}

			String strObj = obj as String;

			if(strObj == null) {
				return false;
			}

			return this.Equals(strObj);
		}

		/// <summary>
		/// Two nulls are equal and a single null is not, so the instance Equals is only reached
		/// with both sides non-null.
		/// </summary>
		public static bool Equals (string left, string right, StringComparison comparison)
		{
			if (left == null && right == null)
				return true;
			if (left == null || right == null)
				return false;

			return left.Equals (right, comparison);
		}

		/// <summary>
		/// An empty value counts as contained in every string, even an empty one. For any other
		/// value, the result comes from IndexOf with the current-culture comparison.
		/// </summary>
		public bool Contains (string value)
		{
			bool retval = false;

			if(value == null) {
				throw new ArgumentNullException ();
			}

			if(value.m_len > 0) {
				retval = (IndexOf(value) >= 0);
			} else {
				retval = true;
			}

			return retval;
		}

		/// <summary>
		/// Ordinal shares the current-culture path, and OrdinalIgnoreCase shares the
		/// current-culture ignore-case path. A value outside the enum falls back to
		/// EndsWith(string).
		/// </summary>
		public bool EndsWith (string value, StringComparison comparison)
		{
			switch(comparison) {
				case StringComparison.CurrentCulture:
				case StringComparison.Ordinal:
					return EndsWith(value, false, CultureInfo.CurrentCulture);
				case StringComparison.InvariantCulture:
					return EndsWith(value, false, CultureInfo.InvariantCulture);
				case StringComparison.CurrentCultureIgnoreCase:
				case StringComparison.OrdinalIgnoreCase:
					return EndsWith(value, true , CultureInfo.CurrentCulture);
				case StringComparison.InvariantCultureIgnoreCase:
					return EndsWith(value, true , CultureInfo.InvariantCulture);
				default:
					return EndsWith(value);
			}
		}

		/// <summary>
		/// Compares the last value.m_len chars of this string with value, byte for byte, using
		/// memcmp. For "report.txt" and ".txt", the comparison starts 10 - 4 = 6 chars in. A value
		/// longer than this string never matches, and an empty value always does.
		/// </summary>
		unsafe public bool EndsWith (string value)
		{
			bool retval = false;

			if(value == null) {
				throw new ArgumentNullException ();
			}

			if(this.m_len >= value.m_len) {
				if(value.m_len > 0) {
					char *thisptr = begin();
					char *valueptr = value.begin();
					int result = GCInternal.memcmp(thisptr + m_len - value.m_len, valueptr, value.m_len * 2u);

					if (result == 0) {
						retval = true;
					}
				} else {
					retval = true;
				}
			}

			return retval;
		}

		/// <summary>
		/// With ignoreCase, both sides are lowered with ToLower(culture) and the two new lowered
		/// copies are compared.
		/// </summary>
		public bool EndsWith(string value, bool ignoreCase, CultureInfo culture)
		{
			if (ignoreCase)
				return ToLower(culture).EndsWith (value.ToLower (culture));
			else
				return EndsWith (value);
		}

		/// <summary>
		/// Same scheme as EndsWith(string), but memcmp starts at offset 0 of this string.
		/// </summary>
		unsafe public bool StartsWith (string value)
		{
			bool retval = false;

			if(value == null) {
				throw new ArgumentNullException();
			}

			if(this.m_len >= value.m_len) {
				if(value.m_len > 0) {
					char *thisptr = begin();
					char *valueptr = value.begin();
					int result = GCInternal.memcmp(thisptr, valueptr, value.m_len * 2u);

					if (result == 0) {
						retval = true;
					}
				} else {
					retval = true;
				}
			}

			return retval;
		}

		public bool StartsWith(string value, bool ignoreCase, CultureInfo culture)
		{
			if (value == null)
				throw new ArgumentNullException ();

			if (ignoreCase)
				return ToLower (culture).StartsWith (value.ToLower (culture));
			else
				return StartsWith (value);
		}

		/// <summary>
		/// The StringComparison value is range-checked as in Compare. OrdinalIgnoreCase lowers both
		/// sides with the parameterless ToLower; every other member goes to the culture overload or
		/// to the ordinal StartsWith.
		/// </summary>
		public bool StartsWith(string value, StringComparison comparison)
		{
			if((int) comparison < 0 || (int) comparison > 5)
				throw new ArgumentException();

			if (value == null)
				throw new ArgumentNullException ();

			switch(comparison) {
				case StringComparison.CurrentCulture:
					return StartsWith(value, false, CultureInfo.CurrentCulture);
				case StringComparison.CurrentCultureIgnoreCase:
					return StartsWith(value, true , CultureInfo.CurrentCulture);
				case StringComparison.InvariantCulture:
					return StartsWith(value, false, CultureInfo.InvariantCulture);
				case StringComparison.InvariantCultureIgnoreCase:
					return StartsWith(value, true , CultureInfo.InvariantCulture);
				case StringComparison.Ordinal:
					return StartsWith(value);
				case StringComparison.OrdinalIgnoreCase:
					return ToLower().StartsWith(value.ToLower ());
				default:
					throw new ArgumentException ();
			}
		}

		/// <summary>
		/// With no start or count given, the whole string is searched with the current-culture
		/// comparison.
		/// </summary>
		public int IndexOf(string input) 
		{
			return IndexOf(input, 0, m_len, StringComparison.CurrentCulture);
		}

		public int IndexOf(string input, StringComparison comparison) 
		{
			return IndexOf(input, 0, m_len, comparison);
		}


		/// <summary>
		/// The count is whatever remains after startIndex.
		/// </summary>
		public int IndexOf(string input, int startIndex) 
		{
			return IndexOf(input, startIndex, m_len - startIndex, StringComparison.CurrentCulture);
		}

		public int IndexOf(string input, int startIndex, int count)
		{
			return IndexOf(input, startIndex, count, StringComparison.CurrentCulture);
		}

		public int IndexOf(string input, int startIndex, StringComparison comparison) 
		{
			return IndexOf(input, startIndex, m_len - startIndex, comparison);
		}

		/// <summary>
		/// Validates the window, lowers both strings for the ignore-case comparisons, then tries
		/// each start position from startIndex up to the last one where input still fits. For
		/// startIndex 2, count 5 and a 3-char input, finalMatchChar is 2 + 5 - 3 + 1 = 5, so
		/// positions 2, 3 and 4 are tried.
		/// </summary>
		unsafe public int IndexOf(string input, int startIndex, int count, StringComparison comparison)
		{
			if (input == null)
				throw new ArgumentNullException ();

			// An empty input is reported as a match at startIndex itself.
			if (IsNullOrEmpty (input))
				return startIndex;

			if (startIndex < 0 || startIndex > this.m_len || count < 0 || count > this.m_len)
				throw new ArgumentOutOfRangeException ();

			// An empty window has no room for a non-empty input.
			if (count == 0)
				return -1;

			// A window that runs past the end finds nothing; it does not throw.
			if (startIndex + count > this.m_len)
				return -1;

			if (startIndex == 0 && this.m_len == 0)
				return -1;

			// Further shrink the space if input is longer than our text

			uint inputLength = (uint) input.Length;

			// An input longer than the window cannot fit anywhere in it.
			if ((long) inputLength > count) {
				return -1;
			}

			string thisString = this;

			// Lowering makes new copies, and indexes stay valid because ToLower keeps the length.
			// The case-sensitive comparisons keep both strings unchanged, so they all search the
			// same way.
			switch (comparison)
			{
				// Lower-case before we call memcmp
				case StringComparison.CurrentCultureIgnoreCase:
					input = input.ToLower();
					thisString = thisString.ToLower();
					break;
				case StringComparison.InvariantCultureIgnoreCase:
				case StringComparison.OrdinalIgnoreCase:
					input = input.ToLowerInvariant();
					thisString = thisString.ToLowerInvariant();
					break;
			}

			char *thisData= thisString.begin();
			char *inputData = input.begin();

			int finalMatchChar = startIndex + count - (int) inputLength + 1;

			for(int thisCharIndex = startIndex; thisCharIndex < finalMatchChar; thisCharIndex++) {
				// A cheap first-char test rules out most positions before memcmp compares
				// inputLength * 2 bytes.
				if (thisData[thisCharIndex] == *inputData) {
					int result = GCInternal.memcmp(thisData + (uint) thisCharIndex, inputData, inputLength * 2);

					if (result == 0)
						return thisCharIndex;
				}
			}

			return -1;
		}


		public int IndexOf(char c) 
		{
			return IndexOf(c, 0, m_len);
		}

		public int IndexOf(char c, int startIndex) 
		{
			return IndexOf(c, startIndex, m_len - startIndex);
		}

		/// <summary>
		/// Validates that the window from startIndex of count chars lies inside the string, then
		/// walks forward to the first c. For "banana" with 'n', startIndex 3 and count 3, the loop
		/// stops at index 4.
		/// </summary>
		unsafe public int IndexOf(char c, int startIndex, int count)
		{
			int match = -1;
			int ind = 0;


			// Writing startIndex > m_len - count avoids adding startIndex and count, which could
			// overflow for large values.
			if(startIndex < 0 || startIndex > m_len || count < 0 || startIndex > m_len - count) {
				throw new ArgumentOutOfRangeException();
			}

			// startIndex equal to Length is allowed and simply finds nothing.
			if (startIndex == m_len || count == 0) {
				return -1;
			}

			if(this.m_len > 0) {
				char *ptr = begin();

				for(ind = startIndex;
				    ind < startIndex + count && ptr[ind] != c;
				    ind++);

				if(ind < startIndex + count) {
					match = ind;
				}
			}

			return match;
		}

		public int IndexOfAny(char[] anyOf)
		{
			return IndexOfAny(anyOf, 0, m_len);
		}

		public int IndexOfAny(char[] anyOf, int startIndex)
		{
			return IndexOfAny(anyOf, startIndex, m_len - startIndex);
		}

		/// <summary>
		/// Checks each position in the window against every char of anyOf and returns the leftmost
		/// position holding any of them. For "a,b;c" with {';', ','}, it returns 1.
		/// </summary>
		unsafe public int IndexOfAny(char[] anyOf, int startIndex, int count)
		{
			int index = -1;

			if (anyOf == null)
				throw new ArgumentNullException ();

			if (startIndex < 0 || startIndex > m_len)
				throw new ArgumentOutOfRangeException ();

			if (count < 0 || startIndex > m_len - count)
				throw new ArgumentOutOfRangeException ();

			if (m_len == 0)
				return -1;

			int maxLength = anyOf.Length;
			if (maxLength == 0)
				return -1;

			char *thisData = begin ();
		
			// The index == -1 test ends the outer loop once the inner break has recorded a match.
			for (int i = startIndex; i < m_len && i < startIndex + count && index == -1; i++)
				for (int j = 0; j < maxLength; j++)
					if (thisData [i] == anyOf [j]) {
						index = i;
						break;
					}
					
			return index;
		}

		/// <summary>
		/// Searches backward from the last char across the whole string.
		/// </summary>
		public int LastIndexOf(string str)
		{
			return LastIndexOf(str, m_len - 1, m_len);
		}

		/// <summary>
		/// The window runs from startIndex back to index 0, so count is startIndex + 1.
		/// </summary>
		public int LastIndexOf(string str, int startIndex)
		{
			// A startIndex at the end starts at the last char, so the window reaches index 0
			// without a count above the length.
			if (startIndex == m_len && m_len > 0)
				startIndex--;
			// On an empty string count is 0, so the three-argument overload returns 0 for an empty
			// str and -1 for any other.
			return LastIndexOf(str, startIndex, m_len == 0 ? 0 : startIndex + 1);
		}

		/// <summary>
		/// Starts at the rightmost position where str can still end by startIndex, i = startIndex +
		/// 1 - target, and moves left. Each pass skips back to the next occurrence of str's first
		/// char, confirms it with memcmp, and steps one further left on a mismatch. For "abcabc",
		/// "bc", startIndex 5 and count 6, i starts at 4, ptr[4] is 'b' and memcmp matches, so 4 is
		/// returned.
		/// </summary>
		unsafe public int LastIndexOf(string str, int startIndex, int count)
		{
			int index = -1;
			int ind = 0;

			if(str == null) {
				throw new ArgumentNullException();
			}

			int target = str.Length;
			int i = startIndex + 1 - target;

			if(startIndex < 0 || startIndex > m_len || count < 0 || count > m_len) {
				throw new ArgumentOutOfRangeException();
			}

			// An empty str is reported as a match at startIndex.
			if(target == 0) {
				return startIndex;
			}

			// A str longer than the window cannot fit in it.
			if(target > count) {
				return -1;
			}

			// A window that would reach before index 0 yields -1; it does not throw.
			if(startIndex + 1 - count < 0) {
				return -1;
			}

			if(startIndex == 0 && this.m_len == 0)
				return -1;

			if(count == 0)  {
				return -1;
			}

			if(this.m_len > 0) {
				char *str2ptr = begin();
				char *matchptr = str.begin();

				do {
					ind = i;
					while(str2ptr[ind] != *matchptr &&
					      ind >= startIndex - count) {
						ind--;
					}
					i = ind;

					// Only a candidate above startIndex - count, the position just left of the
					// window, is compared.
					if(i > startIndex - count) {
						int result = GCInternal.memcmp(str2ptr + ind, matchptr, (uint) (target * 2));

						if (result == 0) {
							index = i;
						} else {
							i--;
						}
					}
				} while(index < 0 && i > startIndex - count);
			}

			return index;
		}

		/// <summary>
		/// An empty string has no last char, so -1 is returned before the three-argument overload
		/// could receive startIndex -1.
		/// </summary>
		public int LastIndexOf(char c)
		{
			return m_len == 0 ? -1 : LastIndexOf(c, m_len - 1, m_len);
		}

		public int LastIndexOf(char c, int startIndex)
		{
			return LastIndexOf(c, startIndex, startIndex + 1);
		}

		/// <summary>
		/// The window runs from startIndex down to startIndex - count + 1, and the check startIndex
		/// &lt; count - 1 rejects windows that would go below index 0. Walking backward through
		/// "banana" for 'a' with startIndex 4 and count 5, the loop stops at 3.
		/// </summary>
		unsafe public int LastIndexOf(char c, int startIndex, int count)
		{
			int match = -1;
			int ind = 0;

			if(startIndex < 0 || startIndex > m_len || count < 0 || startIndex < count - 1) {
				throw new ArgumentOutOfRangeException();
			}

			if(count == 0) {
				return -1;
			}

			if(this.m_len > 0) {
				char *ptr = begin();

				for(ind = startIndex;
				    ind > startIndex - count && ptr[ind] != c;
				    ind--);

				if(ind > startIndex - count) {
					match = ind;
				}
			}

			return match;
		}

		public string[] Split(string[] separator, StringSplitOptions options)
		{
			return Split(separator, Int32.MaxValue, options);
		}

		/// <summary>
		/// Loops from position i, and each pass finds the nearest separator. With no separators,
		/// that is the first white-space char, with length 1. Otherwise it is the smallest IndexOf
		/// result among the non-empty separator strings, with ties going to the earlier listed one.
		/// The text before the separator becomes an element and i jumps past it. For "a--b-c" with
		/// {"--", "-"}, the passes find 1 (length 2) and then 4 (length 1), giving "a", "b" and
		/// "c".
		/// </summary>
		unsafe public string[] Split(string[] separators, int count, StringSplitOptions options)
		{
			if (count < 0)
				throw new ArgumentOutOfRangeException ();

			// A count of 1 returns the whole string as the only element, without searching.
			if(count == 1)
			{
				string[] strOneResult = new string[1];
				strOneResult[0] = this;

				return (strOneResult);
			}

			bool fRemoveEmpty = (options & StringSplitOptions.RemoveEmptyEntries) == StringSplitOptions.RemoveEmptyEntries;

			// An empty string with RemoveEmptyEntries gives an empty array; without that option,
			// the loop below yields one empty element.
			if(count == 0 || (m_len == 0 && fRemoveEmpty != false))
			{
				return new string[0];
			}

			int maxItems = Math.Min(m_len, count);

			// List.Add will allocate backing store if needed.
			List<string> list = new List<string>(Math.Min(8, maxItems));

			int numSeparators = (separators == null) ? 0 : separators.Length;
			bool fTreatWhiteSpaceAsSeparator = (numSeparators == 0);

			char *c_str = this.begin();

			int len = 0;
			int i = 0;

			// After a trailing separator, i can equal m_len, so the <= allows a final pass that
			// adds the empty last element.
			while(i <= m_len)
			{
				int match = -1;

				if(fTreatWhiteSpaceAsSeparator)
				{
					// Look for Unicode white spaces (UnicodeSpaceChars)

					for(int j = i; j < m_len; j++)
					{
						if(Char.IsWhiteSpace(c_str[j]))
						{
							match = j;
							len = 1;
							break;
						}
					}
				}
				else
				{
					// Look for matches using separator strings from the input array.

					for(int j = 0; j < numSeparators; j++)
					{
						string separatorString = separators[j];

						// Null or empty separators are skipped, because an empty one would match
						// at every position and i would never advance.
						if(IsNullOrEmpty(separatorString))
							continue;

						int indexof = (int) this.IndexOf(separatorString, i);

						if(indexof != -1)
						{
							if(indexof < match || match < 0)
							{
								match = indexof;
								len = separatorString.Length;
							}
						}
					}
				}

				// When no separator is left, the rest of the string becomes the last element; it
				// is dropped only if it is empty and RemoveEmptyEntries is set.
				if(match == -1)
				{
					string str = Substring(i, (m_len - i));

					if (fRemoveEmpty && str.m_len <= 0)
						break;

					list.Add (str);
					break;
				}

				// Once count - 1 elements are collected, the remainder, including any further
				// separators, becomes the final element. This is how count limits the number of
				// elements returned.
				if (list.Count == count - 1)
				{
					string str = Substring(i, (m_len - i));

					if (!fRemoveEmpty || str.m_len > 0)
					{
						list.Add (str);
						break;
					}
				}

				string element = Substring(i, (match - i));
				if (!fRemoveEmpty || element.m_len > 0)
					list.Add (element);

				// Skips the matched separator using the length recorded along with the match.
				i = match + len;
			}

			return (list.ToArrayFinal ());
		}

		public string[] Split(char separator)
		{
			char [] chr = { separator };
			return Split(chr, Int32.MaxValue, StringSplitOptions.None);
		}

		public string[] Split(char[] separator)
		{
			return Split(separator, Int32.MaxValue, StringSplitOptions.None);
		}

		public string[] Split(char[] separator, int count)
		{
			return Split (separator, count, StringSplitOptions.None);
		}

		public string[] Split(char[] separator, StringSplitOptions options)
		{
			return Split(separator, Int32.MaxValue, options);
		}

		/// <summary>
		/// Uses the same loop as the string-separator Split, but finds the next separator with
		/// IndexOfAny. A char separator is always one char long, so i advances to match + 1.
		/// </summary>
		unsafe public string[] Split(char[] separators, int count, StringSplitOptions options)
		{
			if (count < 0)
				throw new ArgumentOutOfRangeException ();

			if(count == 1)
			{
				string[] strOneResult = new string[1];
				strOneResult[0] = this;

				return (strOneResult);
			}

			bool fRemoveEmpty = (options & StringSplitOptions.RemoveEmptyEntries) == StringSplitOptions.RemoveEmptyEntries;

			if(count == 0 || (m_len == 0 && fRemoveEmpty != false))
			{
				return new string[0];
			}

			int maxItems = Math.Min(m_len, count);

			List<string> list = new List<string>(Math.Min(8, maxItems));

			// A null or empty separator array splits on white space, tested with
			// Char.IsWhiteSpace.
			bool fTreatWhiteSpaceAsSeparator = (separators == null || separators.Length == 0);

			char *c_str = this.begin();

			int i = 0;

			while(i <= m_len)
			{
				int match = -1;

				if(fTreatWhiteSpaceAsSeparator)
				{
					for(int j = i; j < m_len; j++)
					{
						if(Char.IsWhiteSpace(c_str[j]))
						{
							match = j;
							break;
						}
					}
				}
				else
				{
					match = IndexOfAny(separators, i);
				}

				if(match == -1)
				{
					string str = Substring(i, (m_len - i));

					if (fRemoveEmpty && str.m_len <= 0)
						break;

					list.Add (str);
					break;
				}

				// For "a,b,c" split on ',' with count 2, this branch fires after "a" is collected,
				// so the result is "a" and "b,c".
				if (list.Count == count - 1)
				{
					string str = Substring(i, (m_len - i));

					if (!fRemoveEmpty || str.m_len > 0)
					{
						list.Add (str);
						break;
					}
				}

				string element = Substring(i, (match - i));
				if (!fRemoveEmpty || element.m_len > 0)
					list.Add (element);

				i = match + 1;
			}

			return (list.ToArrayFinal ());
		}


		/// <summary>
		/// startIndex 0 returns this same instance rather than a copy. startIndex equal to Length
		/// gives a newly allocated empty string.
		/// </summary>
		public string Substring(int startIndex)
		{
			if (startIndex < 0 || startIndex > m_len)
				throw new ArgumentOutOfRangeException ();

			if(startIndex == 0) {
				return this;
			}

			return SubstringInternal(startIndex, m_len - startIndex);

		}

		/// <summary>
		/// Each bound is checked separately. startIndex &gt; m_len - length is used instead of a
		/// sum, so the test cannot overflow. Unlike Substring(int), a request for the full length
		/// still makes a copy.
		/// </summary>
		public string Substring(int startIndex, int length)
		{
			if(length < 0) {
				throw new ArgumentOutOfRangeException();
			}

			if(startIndex < 0) {
				throw new ArgumentOutOfRangeException();
			}

			if(startIndex > m_len) {
				throw new ArgumentOutOfRangeException();
			}

			if(startIndex > m_len - length) {
				throw new ArgumentOutOfRangeException();
			}

			return SubstringInternal(startIndex, length);
		}

		/// <summary>
		/// The range is expected to be validated already. This method only allocates length chars
		/// and copies them from begin() + startIndex.
		/// </summary>
		unsafe private string SubstringInternal(int startIndex, int length) {
			if((uint) length > MaxLength) {
				throw new ArgumentOutOfRangeException();
			}

			String retval = GCInternal.Newstr((uint) length);

			char *dest = retval.begin();
			char *src = begin();

			if(startIndex > 0) {
		    		src = src + startIndex;
			}

			GCInternal.memcpy(dest, src, (uint) (length * 2));

			return retval;
		}

		public char[] ToCharArray()
		{
			return ToCharArray(0, m_len);
		}

		/// <summary>
		/// Copies into a new managed array, pinned with fixed so that memcpy can write through a
		/// raw pointer.
		/// </summary>
		unsafe public char[] ToCharArray(int startIndex, int length)
		{
			if (startIndex < 0)
				throw new ArgumentOutOfRangeException();

			if (length < 0)
				throw new ArgumentOutOfRangeException();

			if (startIndex + length > m_len)
				throw new ArgumentOutOfRangeException();

			char [] chars = new char [length];
			char *src = begin () + startIndex;

			fixed (char *dest = chars) {
				GCInternal.memcpy (dest, src, (uint) (length * 2));
			}

			return chars;
		}

		/// <summary>
		/// Builds a copy of the same length by passing each char through Char.ToLower. An empty
		/// string is returned as is, with no allocation.
		/// </summary>
		public unsafe string ToLower ()
		{
			if (m_len > 0) {
				string r = GCInternal.Newstr (m_len);
				char *dest = r.begin();
				char *src = begin();

				for (int i = 0; i < Length; ++i)
					*dest++ = Char.ToLower(*src++);

				return r;
			} else 
				return this;
		}

		/// <summary>
		/// Delegates to the parameterless ToLower, so the result is the same for every culture
		/// argument.
		/// </summary>
		public string ToLower (CultureInfo culture)
		{
			return ToLower ();
		}
		
		public string ToLowerInvariant ()
		{
			return ToLower ();
		}

		/// <summary>
		/// Builds a copy of the same length by passing each char through Char.ToUpper; an empty
		/// string is returned as is.
		/// </summary>
		public unsafe string ToUpper ()
		{
			if (m_len > 0) {
				string r = GCInternal.Newstr (m_len);
				char *dest = r.begin();
				char *src = begin();

				for (int i = 0 ; i < m_len; ++i)
					*dest++ = Char.ToUpper(*src++);

				return r;
			} else
				return this;
		}

		public string ToUpper (CultureInfo culture)
		{
			return ToUpper ();
		}

		public string ToUpperInvariant ()
		{
			return ToUpper ();
		}

		/// <summary>
		/// Returns the same instance; no copy is made.
		/// </summary>
		public override string ToString ()
		{
			return this;
		}

		public string ToString (IFormatProvider provider)
		{
			return this;
		}

		public TypeCode GetTypeCode()
		{
			return TypeCode.String;
		}

		public CharEnumerator GetEnumerator()
		{
			return new CharEnumerator(this);
		}

		//
		// Interfaces: IComparable methods
		//
		public int CompareTo (string strB)
		{
			return CompareTo ((object) strB);
		}
		
		// 
		// Interfaces: IConvertible methods
		//
		TypeCode IConvertible.GetTypeCode ()
		{
			return TypeCode.String;
		}

		
		/// <summary>
		/// This and the other numeric conversions pass this string and the provider to the matching
		/// Convert method.
		/// </summary>
		byte IConvertible.ToByte (IFormatProvider provider)
		{
			return Convert.ToByte (this, provider);
		}

		char IConvertible.ToChar (IFormatProvider provider)
		{
			return this [0];
		}
		
		DateTime IConvertible.ToDateTime (IFormatProvider provider)
		{
			return DateTime.Parse (this);
		}

		double IConvertible.ToDouble (IFormatProvider provider)
		{
			return Convert.ToDouble (this, provider);
		}
		
		short IConvertible.ToInt16 (IFormatProvider provider)
		{
			return Convert.ToInt16 (this, provider);
		}
		
		int IConvertible.ToInt32 (IFormatProvider provider)
		{
			return Convert.ToInt32 (this, provider);
		}

		long IConvertible.ToInt64 (IFormatProvider provider)
		{
			return Convert.ToInt64 (this, provider);
		}
		
		sbyte IConvertible.ToSByte (IFormatProvider provider)
		{
			return Convert.ToSByte (this, provider);
		}

		float IConvertible.ToSingle (IFormatProvider provider)
		{
			return Convert.ToSingle (this, provider);
		}

		string IConvertible.ToString (IFormatProvider provider)
		{
			return this;
		}
	
		ushort IConvertible.ToUInt16 (IFormatProvider provider)
		{
			return Convert.ToUInt16 (this, provider);
		}

		uint IConvertible.ToUInt32 (IFormatProvider provider)
		{
			return Convert.ToUInt32 (this, provider);
		}

		ulong IConvertible.ToUInt64 (IFormatProvider provider)
		{
			return Convert.ToUInt64 (this, provider);
		}
		
		// 
		// ICloneable
		//
		public object Clone ()
		{
			// Returns a new object through Copy, not this instance.
			return Copy (this);
		}

		//
		// IEnumerable
		//
		IEnumerator<char> IEnumerable<char>.GetEnumerator ()
		{
			// Both interface enumerators return the CharEnumerator from the public GetEnumerator.
			return GetEnumerator ();
		}

		IEnumerator IEnumerable.GetEnumerator ()
		{
			return GetEnumerator ();
		}

		private static void throwArgumentOutOfRangeException()
		{
			throw new ArgumentOutOfRangeException();
		}

		/// <summary>
		/// When destination and source are the same string the two ranges may overlap, so memmove
		/// is used; distinct strings use memcpy. Counts are in chars and doubled into bytes. No
		/// bounds are checked, so callers must keep both ranges inside their strings.
		/// </summary>
		unsafe internal static void CharCopy (string destination, int destinationIndex, string source, int sourceIndex, int count)
		{
			char* dest = destination.begin();
			char* src = source.begin();

			if (dest == src)
				GCInternal.memmove(
					dest + destinationIndex,
					src + sourceIndex,
					(uint) (count * 2));
			else
				GCInternal.memcpy(
					dest + destinationIndex,
					src + sourceIndex,
					(uint) (count * 2));
		}

		/// <summary>
		/// Copies count chars from a pinned char array into destination at destinationIndex. No
		/// bounds are checked, so both ranges must lie inside their buffers.
		/// </summary>
		unsafe internal static void CharCopy (string destination, int destinationIndex, char[] source, int sourceIndex, int count)
		{
			char* dest = destination.begin() + destinationIndex;
			fixed (char* src = source)
				GCInternal.memcpy (
					dest,
					src + sourceIndex,
					(uint) (count * 2));
		}

		/// <summary>
		/// Writes straight into the string's buffer and changes an existing instance. The index is
		/// not checked.
		/// </summary>
		unsafe internal void InternalSetChar (int index, char value)
		{
			char *ptr = begin();

			ptr[index] = value;
		}

		/// <summary>
		/// Shortens the string in place: the chars past newLength are zeroed and m_len is reduced,
		/// so the buffer still ends in zero chars. For m_len 10 and newLength 4, 12 bytes are
		/// cleared starting at char 4. Growing the string is rejected.
		/// </summary>
		unsafe internal void InternalSetLength (int newLength)
		{
			if (newLength > m_len)
				throw new ArgumentOutOfRangeException();

			char* to = begin() + newLength;

			uint len = (uint) ((m_len - newLength) * 2);

			GCInternal.memset(to, 0, len); 

			m_len = (ushort) newLength;
		}

		unsafe internal static void CharCopyReverse (string target, int targetIndex, String source, int sourceIndex, int count)
		{
			CharCopyReverse (target.begin () + targetIndex, source.begin () + sourceIndex, count);	
		}

		/// <summary>
		/// memmove copies overlapping source and destination ranges correctly in either direction.
		/// </summary>
		unsafe internal static void CharCopyReverse (char *dest, char *src, int count)
		{
			GCInternal.memmove (dest, src, (uint) (count * 2));
		}

		/// <summary>
		/// Produces an sbyte array one longer than Length, and its last slot stays 0 from array
		/// initialisation. Any char above 0x7F throws FormatException, so only 7-bit text converts.
		/// </summary>
		unsafe internal sbyte[] ToAscii ()
		{
			int len = Length;
			sbyte[] retval = new sbyte[len + 1];

			char *src = begin();

			for (int i = 0; i < len; ++i) {
				int c = *src++;
				if (c > 0x7f)
					throw new FormatException ();
				retval [i] = (sbyte) c;
			}

			return retval;
		}

		//
		// Look for the format delimiter in the string
		//
		static int GetFormatDelimiter (string format, char cDelimiter, int iStartPos)
		{
			int iPos;

			// Finds the next delimiter that is not doubled; a pair such as "{{" is skipped by
			// resuming the search two chars later. For "a{{b}" searching for '{' from 0, position
			// 1 is followed by '{', so the search resumes at 3, finds nothing and returns -1. A
			// delimiter in the last position ends the loop and is returned as found.
			for (iPos = format.IndexOf (cDelimiter, iStartPos); 
			     iPos >= 0 && iPos < (format.Length - 1); 
			     iPos = format.IndexOf (cDelimiter, iPos + 2)) {

				if (format [iPos + 1] != cDelimiter)
					break;
			}

			return iPos;
		}
		
		//
		// Breaks a supplied format string and puts it into the variable
		// strFormat. Any parameters are broken out and the number is stored
		// into iParam.
		//
		internal static void ParsePlaceholder (string strFormatItem, out int iIndex, out string strAlign, out string strFormat)
		{
			// Splits an item such as "0,-8:X2" at its first ',' and ':', giving index 0, alignment
			// "-8" and format "X2". When ':' comes first, the text after the comma becomes the
			// alignment. A missing format becomes "G" and a missing alignment becomes null.
			// Int32.Parse throws on an index that is not a number.
			int comaIndex = strFormatItem.IndexOf (',');
			int formatIndex = strFormatItem.IndexOf (':');

			if (comaIndex >= 0 && formatIndex >= 0)
			{
				if (comaIndex < formatIndex)
				{
					iIndex = Int32.Parse (strFormatItem.Substring (0, comaIndex), CultureInfo.InvariantCulture);
					strAlign = strFormatItem.Substring (comaIndex + 1, formatIndex - comaIndex - 1);
					strFormat = strFormatItem.Substring (formatIndex + 1);
				}
				else
				{
					iIndex = Int32.Parse (strFormatItem.Substring (0, formatIndex), CultureInfo.InvariantCulture);
          strFormat = strFormatItem.Substring (formatIndex + 1, comaIndex - formatIndex - 1);
          strAlign = strFormatItem.Substring (comaIndex + 1);
				}
			}
			else if (formatIndex >= 0)
			{
				iIndex = Int32.Parse (strFormatItem.Substring (0, formatIndex), CultureInfo.InvariantCulture);
				strAlign = null;
				strFormat = strFormatItem.Substring (formatIndex + 1);
			}
			else if (comaIndex >= 0)
			{
				iIndex = Int32.Parse (strFormatItem.Substring (0, comaIndex), CultureInfo.InvariantCulture);
				strFormat = "G";
				strAlign = strFormatItem.Substring (comaIndex + 1);
			}
			else
			{
				iIndex = Int32.Parse (strFormatItem, CultureInfo.InvariantCulture);
				strAlign = null;
				strFormat = "G";
			}
		}

		//
		// Turns a single format item into its text representation.
		//
		private static string HandleFormat (IFormatProvider provider, string strFormatItem, object[] args)
		{
			string strResult = null;
			string strFormat;
			string strAlign;
			int index;

			// An empty item, as in "{}", is a format error.
			if (strFormatItem == null || strFormatItem.Length == 0)
				throw new FormatException ();

			try 
			{
				// Parse failures, such as an index that is not a number, are rethrown as
				// FormatException with the original exception as the inner one.
				ParsePlaceholder (strFormatItem, out index, out strAlign, out strFormat);
			} 
			catch (Exception ex) 
			{
				throw new FormatException (ex.Message, ex);
			}

			// The index must name one of the entries in args.
			if (index < 0 || index >= args.Length)
				throw new FormatException ();

			// A null argument formats as empty text, and no alignment is applied to it.
			if (args [index] == null)
				strResult = Empty;
			else {

				// A provider that is itself an ICustomFormatter takes precedence. Otherwise an
				// IFormattable argument gets the format and provider, and any other object falls
				// back to ToString.
				ICustomFormatter cf = provider as ICustomFormatter;

				if (cf != null)
					strResult = cf.Format(strFormat, args [index], provider);
				else {
					IFormattable formattable = args [index] as IFormattable;

					if (formattable != null)
						strResult = formattable.ToString (strFormat, provider);
					else
						strResult = args [index].ToString ();
				}
				// A positive alignment right-justifies by padding on the left, and a negative one
				// left-justifies by padding on the right. Text already that wide is left
				// unchanged. For "ab" with alignment -5, the result is "ab" followed by three
				// spaces.
				if (strAlign != null) {
					int align = Int32.Parse (strAlign, CultureInfo.InvariantCulture);
					if (align >= 0) {
						if (align > strResult.Length)
							strResult = strResult.PadLeft (align, ' ');
					} else {
						align = -align;
						if (align > strResult.Length)
							strResult = strResult.PadRight (align, ' ');
					}
				}
			}

	
			return strResult;
		}

		//
		// Very simplistic parsing of Format strings
		//
		static public string Format (string format, object arg0)
		{
			// The fixed-arity overloads pack their arguments into an array and format with the
			// current culture.
			object [] args = new object [1];
			args [0] = arg0;

			return Format (CultureInfo.CurrentCulture, format, args);
		}
		
		static public string Format (string format, params object [] args)
		{
			return Format (CultureInfo.CurrentCulture, format, args);
		}

		static public string Format (string format, object arg0, object arg1, object arg2)
		{
			object [] args = new object [3];
			args [0] = arg0;
			args [1] = arg1;
			args [2] = arg2;

			return Format (CultureInfo.CurrentCulture, format, args);
		}

		static public string Format (string format, object arg0, object arg1)
		{
			object [] args = new object [2];
			args [0] = arg0;
			args [1] = arg1;
			return Format (CultureInfo.CurrentCulture, format, args);
		}

		/// <summary>
		/// Copies the literal text between placeholders, formats each brace item with HandleFormat
		/// and appends the result. For "x={0}!" with argument 5, n is 2, m is 4, item "0" becomes
		/// "5" and the tail "!" is appended, giving "x=5!".
		/// </summary>
		static public string Format (IFormatProvider provider, string format, params object [] args)
		{
			// The capacity of twice the format length is only a starting size; the builder can
			// grow beyond it.
			StringBuilder sb = new StringBuilder (format.Length * 2);

			if (format == null || args == null)
				throw new ArgumentNullException ();

			int p = 0;
			int n = GetFormatDelimiter (format, '{', 0);

			while (n != -1) {
				sb = sb.Append (format.Substring (p, n - p));

				int m = GetFormatDelimiter (format, '}', n + 1);

				// An opening brace with no closing brace after it is a format error.
				if (m == -1)
					throw new FormatException ();

				string item = HandleFormat (provider, format.Substring (n + 1, m - n - 1), args);
				sb = sb.Append (item);

				p = m + 1;
				n = GetFormatDelimiter (format, '{', n + 1);
			}
			
			sb = sb.Append (format.Substring (p));

			return sb.ToStringFinal ();
		}

		/// <summary>
		/// The bounds checks are written as differences, such as count &gt; Length - sourceIndex,
		/// so no sum can overflow. The destination array is pinned for the memcpy.
		/// </summary>
		unsafe public void CopyTo(int sourceIndex, char[] destination, int destinationIndex, int count)
		{
			if (destination == null)
				throw new ArgumentNullException();

			if (count < 0)
				throw new ArgumentOutOfRangeException();

			if (sourceIndex < 0)
				throw new ArgumentOutOfRangeException();

			if (count > Length - sourceIndex)
				throw new ArgumentOutOfRangeException();

			if (destinationIndex > destination.Length - count || destinationIndex < 0)
				throw new ArgumentOutOfRangeException();

			fixed (char *d = destination) {
				char *s = begin();
				GCInternal.memcpy(d + destinationIndex, s + sourceIndex, (uint) (count * 2));
			}
		}

		public string PadRight(int totalWidth)
		{
			return PadRight(totalWidth, ' ');
		}

		/// <summary>
		/// Returns this instance when no padding is needed. Otherwise it copies the chars and fills
		/// positions m_len through totalWidth - 1, so "ab" padded to 5 with '.' gives "ab...". A
		/// negative width fails the uint check.
		/// </summary>
		unsafe public string PadRight(int totalWidth, char paddingChar)
		{
			if ((uint) totalWidth > MaxLength)
				throw new ArgumentOutOfRangeException();

			if(totalWidth <= m_len) {
				return this;
			}

			string result = GCInternal.Newstr((uint) totalWidth);

			char *resptr = result.begin();
			char *thisptr = begin();

			GCInternal.memcpy(resptr, thisptr, m_len * 2u);

			for (int i = m_len; i < totalWidth; i++)
				resptr [i] = paddingChar;

			return result;
		}

		public string PadLeft(int totalWidth)
		{
			return PadLeft(totalWidth, ' ');
		}

		/// <summary>
		/// Writes totalWidth - m_len padding chars first and copies the original after them, so
		/// "ab" padded to 5 with '0' gives "000ab".
		/// </summary>
		unsafe public string PadLeft(int totalWidth, char paddingChar)
		{
			if ((uint) totalWidth > MaxLength)
				throw new ArgumentOutOfRangeException();

			if(totalWidth <= m_len) {
				return this;
			}

			string result = GCInternal.Newstr((uint) totalWidth);

			char *resptr = result.begin();
			char *thisptr = begin();

			int padding = totalWidth - m_len;

			for (int i = 0; i < padding; i++)
				resptr [i] = paddingChar;

			GCInternal.memcpy(resptr + padding, thisptr, m_len * 2u);

			return result;
		}

		public int LastIndexOfAny(char[] anyOf)
		{
			return LastIndexOfAny(anyOf, m_len - 1, m_len);
		}

		public int LastIndexOfAny(char[] anyOf, int startIndex)
		{
			return LastIndexOfAny(anyOf, startIndex, startIndex + 1);
		}

		/// <summary>
		/// Scans from startIndex down to startIndex - count + 1 and returns the first position
		/// whose char is in anyOf, which is the rightmost match in the window. For "a,b;c" with
		/// {',', ';'}, startIndex 4 and count 5, it returns 3. A window reaching before index 0
		/// throws.
		/// </summary>
		unsafe public int LastIndexOfAny(char[] anyOf, int startIndex, int count)
		{
			if (anyOf == null)
				throw new ArgumentNullException();

			if (count < 0 || startIndex < 0)
				throw new ArgumentOutOfRangeException();

			if (startIndex - count + 1 < 0)
				throw new ArgumentOutOfRangeException();

			char *thisptr = begin();
			int maxLength = anyOf.Length;

			for (int stop = startIndex - count, i = startIndex; i > stop; --i) {
				char c = thisptr [i];
				for (int j = 0; j < maxLength; j++) {
					if (c == anyOf [j])
						return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Builds the result in up to three copies: the part before startIndex, then value, then
		/// the rest of this string. Inserting "XY" at 2 into "abcd" gives "abXYcd", of length 6.
		/// </summary>
		unsafe public string Insert(int startIndex, string value)
		{
			if (value == null)
				throw new ArgumentNullException ();

			if (startIndex < 0)
				throw new ArgumentOutOfRangeException ();

			if (startIndex > m_len)
				throw new ArgumentOutOfRangeException ();

			// An empty value returns this instance unchanged.
			if (IsNullOrEmpty(value)) {
				return this;
			}

			int newLen = value.Length;

			int ret_len = m_len + newLen;
			if((uint) ret_len > MaxLength) {
				throw new ArgumentOutOfRangeException();
			}

			String ret = GCInternal.Newstr((uint) ret_len);

			char *retptr = ret.begin();
			char *thisptr = begin();
			char *valueptr = value.begin();

			// The guard here and the one below skip zero-length copies when inserting at either
			// end.
			if(startIndex > 0) {
				GCInternal.memcpy(retptr, thisptr, (uint) (startIndex * 2));
			}

			GCInternal.memcpy(retptr + startIndex, valueptr, (uint) (newLen * 2));

			if(startIndex < m_len) {
				GCInternal.memcpy(retptr + startIndex + newLen, thisptr + startIndex, (uint) ((m_len - startIndex) * 2));
			}

			return ret;
		}

		/// <summary>
		/// Combines each char as hash * 31 + c, written as (hash &lt;&lt; 5) - hash. For "ab", the
		/// hash is 97 * 31 + 98 = 3105. Overflow wraps in the default unchecked context.
		/// </summary>
		unsafe public override int GetHashCode ()
		{
			int hash = 0;

			// Pinning m_len gives a fixed address, and length + 1 steps one ushort further, to
			// where the chars begin.
			fixed (ushort* length = &this.m_len) {
				char *c = (char *) (length + 1);
				for (char *cend = c + m_len; c < cend; c++) {
					hash = ((hash << 5) - hash) + (int) *c;
				}
			}

			return hash;
		}

		/// <summary>
		/// Returns a uppercase-insensitive hash code, consistent with
		/// string.ToUpperInvariant().
		/// </summary>
		unsafe internal int GetCaseInsensitiveHashCode ()
		{
			int hash = 0;

			fixed (ushort* length = &this.m_len) {
				char *c = (char *) (length + 1);
				for (char *cend = c + m_len; c < cend; c++) {
					// Each char is uppercased before it is combined, so "Ab" and "aB" both hash as
					// "AB".
					hash = ((hash << 5) - hash) + (int) Char.ToUpper(*c);
				}
			}

			return hash;
		}
		
		/// <summary>
		/// Bit flags: Both is FromBegin | FromEnd (1 | 16 = 17), so the trim methods test each end
		/// with a mask.
		/// </summary>
		private enum eTrimMode : byte {
			None = 0,
			FromBegin = 1,
			FromEnd = 16,
			Both = 17
		}

		/// <summary>
		/// Finds the first char that is not white space from the front and the last one from the
		/// back, then returns the span between them. If nothing is trimmed, this instance is
		/// returned, and an all-white-space string gives Empty. For "  ab ", start is 2, end is 3
		/// and len is 2.
		/// </summary>
		string TrimInternal (eTrimMode mode)
		{
			if (Length == 0) {
				return Empty;
			}

			int start = 0;
			if ((mode & eTrimMode.FromBegin) == eTrimMode.FromBegin)
				start = FindNotWhiteSpace (0, m_len, 1);
			// Reaching m_len means every char is white space, so nothing remains between the ends.
			if (start == m_len)
				return Empty;

			int end = m_len - 1;
			if ((mode & eTrimMode.FromEnd) == eTrimMode.FromEnd)
				end = FindNotWhiteSpace (m_len - 1, start - 1, -1);
			int len = end - start + 1;
			if (len == m_len)
				return this;
			return SubstringInternal (start, len);
		}

		/// <summary>
		/// Walks from pos toward target in steps of change and returns the first index whose char
		/// is not white space, or target if every char is. Below 0x85, white space here means 32
		/// and the chars 9 through 13. Above that, it is the listed values plus the range 0x2000 to
		/// 0x200B.
		/// </summary>
		unsafe int FindNotWhiteSpace (int pos, int target, int change)
		{
			char *src = begin();
			// src is moved to pos only for backward scans, so a forward scan must start at pos 0.
			if (change == -1) src += pos;
			
			for (; pos != target; pos += change, src += change) {
				if (*src < 0x85) {
					if (*src != 32 && (*src < 9 || *src > 13))
						return pos;
				} else if (*src != 0xA0 && *src != 0xFEFF && *src != 0x3000 &&
					   *src != 0x85 && *src != 0x1680 &&
					   *src != 0x2028 && *src != 0x2029 &&
					   (*src < 0x2000 || *src > 0x200B))
					return pos;
			}

			return pos;
		}

		//
		// Trims the whitespace from both ends of the string.  Whitespace is defined by
		// Char.IsWhiteSpace.  
		//
		public string Trim ()
		{
			return TrimInternal (eTrimMode.Both);
		}
		
		//
		// Trims the given characters from both ends of the string, or whitespace
		// when none are given.
		//
		public string Trim (char [] trimChars)
		{
			return TrimInternal (trimChars, eTrimMode.Both);
		}

		/// <summary>
		/// A null or empty trimChars falls back to white-space trimming. Otherwise FindNotInTable
		/// finds the first kept char from the front and the last from the back, and end is set one
		/// past that last char. For "xxabx" with {'x'}, start is 2, end is 4 and len is 2, giving
		/// "ab".
		/// </summary>
		string TrimInternal (char [] trimChars, eTrimMode mode)
		{
			int start = 0;
			int end = m_len;
			
			if (trimChars == null || trimChars.Length == 0)
				return TrimInternal (mode);
			if (Length == 0) {
				return Empty;
			}
			if ((mode & eTrimMode.FromBegin) == eTrimMode.FromBegin)
				start = FindNotInTable (0, m_len, 1, trimChars);
			if (start == m_len)
				return Empty;
			if ((mode & eTrimMode.FromEnd) == eTrimMode.FromEnd)
				end = FindNotInTable (m_len - 1, start, -1, trimChars) + 1;
			int len = end - start;
			if (len == m_len)
				return this;

			return SubstringInternal (start, len);
		}

		//
		// Trims the given characters from the end of the string, or whitespace
		// when none are given.
		//
		public string TrimEnd (params char [] trimChars)
		{
			return TrimInternal (trimChars, eTrimMode.FromEnd);
		}

		//
		// Trims the given characters from the front of the string, or whitespace
		// when none are given.
		//
		public string TrimStart (params char [] trimChars)
		{
			return TrimInternal (trimChars, eTrimMode.FromBegin);
		}

		/// <summary>
		/// Returns the first position, moving by change, whose char is not in table. For a backward
		/// scan target is decremented first, so position target itself is still checked. If every
		/// char is in table, the stop value is returned.
		/// </summary>
		unsafe int FindNotInTable (int pos, int target, int change, char [] table)
		{
			char *ptr = begin();
			if (change == -1) {
				ptr += pos;
				target--;
			}
			
			for (; pos != target; pos += change, ptr += change) {
				int i;
				
				for (i = 0; i < table.Length; i++) {
					if (*ptr == table [i]) break;
				}

				if (i == table.Length)
					return pos;
			}
			return pos;
		}

		/// <summary>
		/// Collects every match position with IndexOf, allocates once, and rebuilds the string: the
		/// text before the first match, then, for each match, newValue followed by the original
		/// text up to the next match or the end. For "a.b.c" replacing "." with "--", the matches
		/// are at 1 and 3, and retLen = 5 - 2*1 + 2*2 = 7, giving "a--b--c".
		/// </summary>
		unsafe public string Replace (string oldValue, string newValue)
		{
			if (oldValue == null)
				throw new ArgumentNullException();

			int oldLen = oldValue.m_len;
			// An empty oldValue is rejected, because it would match at every position.
			if (oldLen == 0)
				throw new ArgumentException();

			if (newValue == null)
				newValue = Empty;

			List<int> list = new List<int>();

			// i jumps to each match and then past it by oldLen, so matches never overlap: in
			// "aaa", "aa" matches only at 0.
			for (int i = 0; i < m_len; i += oldLen) {
				i = IndexOf (oldValue, i);
				if (i == -1)
					break;
				list.Add (i);
			}

			int count = list.Count;
			// With no matches, this instance is returned and nothing is allocated.
			if (count == 0)
				return this;

			int retLen = m_len - count * oldLen + count * newValue.m_len;

			if((uint) retLen > MaxLength) {
				throwArgumentOutOfRangeException();
			}

			String ret = GCInternal.Newstr((uint) retLen);

			char *retptr = ret.begin();
			char *thisptr = begin();
			char *newvalueptr = newValue.begin();

			GCInternal.memcpy(retptr, thisptr, (uint) (list[0] * 2));

			int dest = list[0];

			for (int i = 0; i < count; i++) {
				int index = list [i];
				GCInternal.memcpy(retptr + dest, newvalueptr, newValue.m_len * 2u);

				dest += newValue.m_len;

				int n;
				if (i == count - 1)
					n = m_len - oldLen - index;
				else
					n = list [i + 1] - oldLen - index;
				GCInternal.memcpy(retptr + dest, thisptr + index + oldLen, (uint) (n * 2));
				dest += n;
			}

			return ret;
		}

		/// <summary>
		/// Always allocates a copy of the same length and copies char by char, swapping in newChar
		/// wherever oldChar appears, even when oldChar never occurs.
		/// </summary>
		unsafe public string Replace (char oldChar, char newChar)
		{
			String ret = GCInternal.Newstr(m_len);

			char *retptr = ret.begin();
			char *thisptr = begin();

			for (int i = 0; i < m_len; ++i) {
				if (thisptr [i] == oldChar) {
					retptr [i] = newChar;
				} else {
					retptr [i] = thisptr [i];
				}
			}
			return ret;
		}

		/// <summary>
		/// Removes everything from startIndex to the end.
		/// </summary>
		public string Remove(int startIndex)
		{
			return Remove(startIndex, Length - startIndex);
		}

		/// <summary>
		/// Copies the part before startIndex and the part after startIndex + count into a buffer of
		/// length m_len - count. Removing 2 chars at index 1 from "abcde" copies "a" and then "de",
		/// giving "ade".
		/// </summary>
		unsafe public string Remove(int startIndex, int count)
		{
			if (count < 0 || startIndex < 0)
				throw new ArgumentOutOfRangeException ();

			// Writing startIndex > m_len - count keeps startIndex + count within the string
			// without adding the two.
			if (startIndex > m_len - count)
				throw new ArgumentOutOfRangeException ();

			// Removing nothing returns this instance instead of a copy.
			if (count == 0)
				return this;

			int newLen = m_len - count;

			String ret = GCInternal.Newstr((uint) newLen);

			char *retptr = ret.begin();
			char *thisptr = begin();

			if(startIndex > 0) {
				GCInternal.memcpy(retptr, thisptr, (uint) (startIndex * 2));
			}

			if(startIndex + count < m_len) {
				GCInternal.memcpy(retptr + startIndex, thisptr + startIndex + count , (uint) ((m_len - count - startIndex) * 2));
			}

			return ret;
		}
	}
}
