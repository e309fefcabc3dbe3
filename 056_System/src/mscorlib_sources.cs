/*
 * Provides the integer value types, a pointer wrapper, two exception types and the file API of
 * this runtime library. Int32 and Int64 both parse text through the shared 64-bit
 * NumberParser.ParseLong, and Int32 then narrows the result with a range check or Convert.ToInt32.
 * The static File helpers build FileStream objects and StreamReader or StreamWriter wrappers
 * around them, and FileInfo forwards to File using a full path fixed when it is constructed.
 * FileStream holds one native handle, from FileStreamInternal for ordinary paths or from
 * ImageFileStreamInternal for paths that start with "IMAGE:". Most of its members branch on which
 * handle is set until Dispose clears it.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace System {
	public partial struct Int32 : IFormattable, IConvertible, IComparable, IComparable<int>, IEquatable<int> {
		public const int MaxValue = (int)2147483647;
		public const int MinValue = (int)-2147483648;

		/// <summary>
		/// The wrapped 32-bit value that ToString and the IConvertible members format.
		/// </summary>
		private int m_value;

		/// <summary>
		/// The three ToString overloads fill in the missing arguments with "G" and the current
		/// culture, then call the ToString(format, provider) form.
		/// </summary>
		public override String ToString() {
			return ToString("G", System.Globalization.CultureInfo.CurrentCulture);
		}

		public String ToString(String format) {
			return this.ToString(format, System.Globalization.CultureInfo.CurrentCulture);
		}

		public String ToString(IFormatProvider formatProvider) {
			return this.ToString("G", formatProvider);
		}

		/// <summary>
		/// Every public Parse overload lands in the internal Parse that takes a NumberFormatInfo.
		/// The default style is NumberStyles.Integer and the default provider is the current
		/// culture.
		/// </summary>
		public static int Parse(String input) {
			// CultureInfo is passed as an IFormatProvider, so this call resolves to the overload
			// taking IFormatProvider, which converts it with NumberFormatInfo.GetInstance.
			return Parse(input, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.CurrentCulture);
		}

		public static int Parse(String input, IFormatProvider formatProvider) {
			return Parse(input, System.Globalization.NumberStyles.Integer, formatProvider);
		}

		public static int Parse(String input, System.Globalization.NumberStyles numberStyles) {
			return Parse(input, numberStyles, System.Globalization.NumberFormatInfo.GetInstance(System.Globalization.CultureInfo.CurrentCulture));
		}

		public static int Parse(String input, System.Globalization.NumberStyles numberStyles, IFormatProvider formatProvider) {
			return Parse(input, numberStyles, System.Globalization.NumberFormatInfo.GetInstance(formatProvider));
		}

		public static bool TryParse(String input, out int result) {
			return TryParse(input, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.CurrentCulture, out result);
		}

		public static bool TryParse(String input, System.Globalization.NumberStyles numberStyle, IFormatProvider provider, out int result) {
			// result is set to 0 first, so every false return leaves the out value at 0.
			result = 0;
			long resLong = 0;
			Exception e = null;
			// Parsing always goes through the 64-bit parser. The result is narrowed afterwards, so
			// values outside the int range are rejected by a range check rather than by the
			// parser.
			if (!NumberParser.ParseLong(input, numberStyle, System.Globalization.NumberFormatInfo.GetInstance(provider),
				false, out resLong, out e)) {
				return false;
			}
			// Convert.ToInt32 on a long outside -2147483648..2147483647 throws OverflowException,
			// so such values make this TryParse return false instead.
			if (resLong < MinValue || resLong > MaxValue) {
				return false;
			}
			result = System.Convert.ToInt32(resLong);
			return true;
		}

		/// <summary>
		/// Shared end point of the public Parse overloads. When parsing fails, it rethrows the
		/// exception object that ParseLong reported.
		/// </summary>
		internal static int Parse(String input, System.Globalization.NumberStyles numberStyle, System.Globalization.NumberFormatInfo formatInfo) {
			long resLong = 0;
			Exception e = null;
			if (!NumberParser.ParseLong(input, numberStyle, formatInfo, false, out resLong, out e)) {
				throw e;
			}
			// There is no range check here, so overflow surfaces from Convert.ToInt32 instead. For
			// example, "3000000000" parses to the long 3000000000, which is above MaxValue, so
			// Parse throws OverflowException while TryParse returns false.
			return System.Convert.ToInt32(resLong);
		}


		public TypeCode GetTypeCode() {
			return TypeCode.Int32;
		}

		/// <summary>
		/// There is no conversion from an integer to DateTime, so this conversion always throws
		/// InvalidCastException.
		/// </summary>
		DateTime IConvertible.ToDateTime(IFormatProvider provider) {
			throw new InvalidCastException();
		}

		string IConvertible.ToString(IFormatProvider provider) {
			return this.ToString("G", provider);
		}
	}
} // namespace System

namespace System {
	public partial struct Int64 : IFormattable, IConvertible, IComparable, IComparable<long>, IEquatable<long> {
		public const long MaxValue = (long)9223372036854775807;
		public const long MinValue = (long)-9223372036854775808;

		/// <summary>
		/// The wrapped 64-bit value used by the formatting and IConvertible members.
		/// </summary>
		private long m_value;

		public override String ToString() {
			return ToString("G", System.Globalization.CultureInfo.CurrentCulture);
		}

		public String ToString(String format) {
			return ToString(format, System.Globalization.CultureInfo.CurrentCulture);
		}

		public String ToString(IFormatProvider formatProvider) {
			return ToString("G", formatProvider);
		}

		public static long Parse(String input) {
			return Parse(input, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.CurrentCulture);
		}

		public static long Parse(String input, IFormatProvider formatProvider) {
			return Parse(input, System.Globalization.NumberStyles.Integer, formatProvider);
		}

		public static long Parse(String input, System.Globalization.NumberStyles numberStyles) {
			return Parse(input, numberStyles, System.Globalization.NumberFormatInfo.GetInstance(System.Globalization.CultureInfo.CurrentCulture));
		}

		public static long Parse(String input, System.Globalization.NumberStyles numberStyles, IFormatProvider formatProvider) {
			return Parse(input, numberStyles, System.Globalization.NumberFormatInfo.GetInstance(formatProvider));
		}

		public static bool TryParse(String input, out long result) {
			return TryParse(input, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.CurrentCulture, out result);
		}

		/// <summary>
		/// ParseLong already yields a long, so unlike Int32.TryParse no range check is needed. Any
		/// input the parser accepts is returned as is, and on failure result stays 0.
		/// </summary>
		public static bool TryParse(String input, System.Globalization.NumberStyles numberStyle, IFormatProvider provider, out long result) {
			result = 0;
			long resLong = 0;
			Exception e = null;
			if (!NumberParser.ParseLong(input, numberStyle, System.Globalization.NumberFormatInfo.GetInstance(provider), false, out resLong, out e)) {
				return false;
			}
			result = resLong;
			return true;
		}

		/// <summary>
		/// Rethrows the parser's exception on failure. Otherwise it returns the parsed value
		/// unchanged.
		/// </summary>
		internal static long Parse(String input, System.Globalization.NumberStyles numberStyle, System.Globalization.NumberFormatInfo formatInfo) {
			long resLong = 0;
			Exception e = null;
			if (!NumberParser.ParseLong(input, numberStyle, formatInfo, false, out resLong, out e)) {
				throw e;
			}
			return resLong;
		}


		public TypeCode GetTypeCode() {
			return TypeCode.Int64;
		}

		/// <summary>
		/// Like Int32, this conversion always throws InvalidCastException.
		/// </summary>
		DateTime IConvertible.ToDateTime(IFormatProvider provider) {
			throw new InvalidCastException();
		}

		string IConvertible.ToString(IFormatProvider provider) {
			return this.ToString("G", provider);
		}
	}
} // namespace System

namespace System {
	public struct IntPtr {
		/// <summary>
		/// The raw pointer that every member converts or returns.
		/// </summary>
		unsafe private void* m_value;

		/// <summary>
		/// A default-constructed IntPtr, so its pointer is null.
		/// </summary>
		public static readonly System.IntPtr Zero = new IntPtr();

		[CLSCompliant(false)]
		unsafe public IntPtr(void* pointer) {
			this.m_value = pointer;
		}

        [CLSCompliant(false)]
		unsafe public static explicit operator System.IntPtr(void *pointer) {
			return new IntPtr(pointer);
		}

		/// <summary>
		/// Casts the pointer to int. Where pointers are wider than 32 bits, only the low bits
		/// survive the unchecked cast.
		/// </summary>
		unsafe public int ToInt32() {
			return (int)m_value;
		}

		unsafe public long ToInt64() {
			return (long)m_value;
		}

		[CLSCompliant(false)]
		unsafe public void *ToPointer() {
			return m_value;
		}

		/// <summary>
		/// Uses the same pointer-to-int cast as ToInt32, so equal pointers always give equal hash
		/// codes.
		/// </summary>
		unsafe public override int GetHashCode() {
			return (int)m_value;
		}
	}
} // namespace System

namespace System {
	[Serializable]
	public class InvalidCastException : SystemException {
		public InvalidCastException() {
		}

		public InvalidCastException(String message) : base(message) {
		}

		public InvalidCastException(String message, Exception innerException) : base(message, innerException) {
		}
	}
}

namespace System {
	[Serializable]
	public class InvalidOperationException : SystemException {
		public InvalidOperationException() {
		}

		public InvalidOperationException(String message) : base(message) {
		}

		public InvalidOperationException(String message, Exception innerException) : base(message, innerException) {
		}
	}
}

namespace System.IO {
	/// <summary>
	/// Marked obsolete, so any use is flagged. The type has only a parameterless constructor.
	/// </summary>
	[Obsolete("Not supported on eClr")]
	public sealed class DirectoryInfo : Object {
		public DirectoryInfo() {
		}
	}
}

namespace System.IO
{
	public static class File
	{
		/// <summary>
		/// Chunk size in bytes for Copy's read/write loop.
		/// </summary>
		private const int defaultCopyBufferSize = 1024;

		public static FileStream Create(string path, int bufferSize)
		{
			// Create mode with ReadWrite access and no sharing. The bufferSize argument is passed
			// on to FileStream.
			return new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None, bufferSize);
		}

		public static FileStream Create(string path)
		{
			return new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
		}

		public static StreamWriter CreateText(string path)
		{
			return new StreamWriter(new FileStream(path, FileMode.Create, FileAccess.Write));
		}

		public static StreamReader OpenText(string path)
		{
			return new StreamReader(path, Encoding.UTF8);
		}

		public static FileStream Open(string path, FileMode mode)
		{
			// Append is paired with Write access and every other mode with ReadWrite. For example,
			// Open(path, FileMode.Open) yields a readable and writable stream.
			FileAccess access = mode == FileMode.Append ? FileAccess.Write : FileAccess.ReadWrite;
			return new FileStream(path, mode, access, FileShare.None);
		}

		public static FileStream Open(string path, FileMode mode, FileAccess access)
		{
			return new FileStream(path, mode, access, FileShare.None);
		}

		public static FileStream Open(string path, FileMode mode, FileAccess access, FileShare share)
		{
			return new FileStream(path, mode, access, share);
		}

		public static FileStream OpenRead(string path)
		{
			return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None);
		}

		public static FileStream OpenWrite(string path)
		{
			// OpenOrCreate keeps an existing file or makes a new one, with write-only access.
			return new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
		}

		public static void Copy(string sourceFileName, string destFileName, bool overwrite)
		{
			// Without overwrite, CreateNew makes FileStream throw IOException when the destination
			// already exists.
			FileMode mode = overwrite ? FileMode.Create : FileMode.CreateNew;
			// The source is opened first, so a missing source throws FileNotFoundException before
			// the destination is created or replaced.
			using (FileStream srcFile = new FileStream(sourceFileName, FileMode.Open, FileAccess.Read, FileShare.None)) {
				using (FileStream dstFile = new FileStream(destFileName, mode, FileAccess.Write, FileShare.None)) {
					long length = srcFile.Length;
					byte[] buffer = new byte[defaultCopyBufferSize];
					// Copies in chunks of at most 1024 bytes until Read returns 0. A 2500-byte
					// file takes three writes of 1024, 1024 and 452 bytes.
					int count = srcFile.Read(buffer, 0, defaultCopyBufferSize);
					while (count > 0) {
						dstFile.Write(buffer, 0, count);
						count = srcFile.Read(buffer, 0, defaultCopyBufferSize);
					}
				}
			}
		}

		public static void Copy(string sourceFileName, string destFileName)
		{
			Copy(sourceFileName, destFileName, false);
		}

		public static void Move(string sourceFileName, string destFileName)
		{
			// The checks run in a fixed order: null arguments, empty strings, invalid path
			// characters, a missing source, then an existing destination. Only then is the native
			// move attempted.
			if (sourceFileName == null || destFileName == null) {
				throw new ArgumentNullException();
			}
			if (String.IsNullOrEmpty(sourceFileName) || String.IsNullOrEmpty(destFileName)) {
				throw new ArgumentException();
			}
			Path.CheckInvalidPathChars(sourceFileName);
			Path.CheckInvalidPathChars(destFileName);
			if (!File.Exists(sourceFileName)) {
				throw new FileNotFoundException("File not found: " + sourceFileName);
			}
			if (File.Exists(destFileName)) {
				throw new IOException("File already exists: " + destFileName);
			}
			// The native move reports failure only as false, which becomes a bare IOException.
			if (!FileStreamInternal.Move(sourceFileName, destFileName)) {
				throw new IOException();
			}
		}

		public unsafe static void Delete(string path)
		{
			// Only null is rejected here; any other path goes straight to the native delete.
			if (path == null) {
				throw new ArgumentNullException();
			}
			FileStreamInternal.Delete(path);
		}

		public unsafe static bool Exists(string path)
		{
			bool exists = false;
			// Existence is tested by opening the file with the Open access mode. A non-null handle
			// means the file exists, and that handle is closed straight away.
			void* hFile = FileStreamInternal.Open(path, (int)FileStreamInternal.AccessModes.Open);
			if (hFile != null) {
				FileStreamInternal.Close(hFile);
				exists = true;
			}
			return exists;
		}

		public unsafe static byte[] ReadAllBytes(string path)
		{
			byte[] data;
			using (FileStream srcFile = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None)) {
				long fileSize = srcFile.Length;
				// The data is read into one byte array indexed by int, so files over
				// Int32.MaxValue bytes throw NotSupportedException.
				if (fileSize > Int32.MaxValue) {
					throw new NotSupportedException(); // too big
				}
				int remainingSize = (int) fileSize;
				data = new byte[remainingSize];
				int index = 0;
				// Read may return fewer bytes than requested, so the loop advances index and
				// shrinks remainingSize until the whole length is filled. A read of 0 before that
				// means the file ended early, which throws IOException.
				while (remainingSize > 0) {
					int readSize = srcFile.Read(data, index, remainingSize);
					if (readSize == 0) {
						throw new IOException();
					}
					index += readSize;
					remainingSize -= readSize;
				}
			}
			return data;
		}

		public static string ReadAllText(string path)
		{
			// Uses StreamReader's default encoding, unlike ReadAllLines, which defaults to UTF-8.
			using (StreamReader sr = new StreamReader(path)) {
				return sr.ReadToEnd();
			}
		}

		public static string ReadAllText(string path, Encoding encoding)
		{
			using (StreamReader sr = new StreamReader(path, encoding)) {
				return sr.ReadToEnd();
			}
		}

		public static string[] ReadAllLines(string path)
		{
			return ReadAllLines(path, Encoding.UTF8);
		}

		public static string[] ReadAllLines(string path, Encoding encoding)
		{
			List<string> lines = new List<string>();
			using (StreamReader sr = new StreamReader(path, encoding)) {
				// ReadLine returns null only at end of stream. Each returned line has its line
				// terminator removed, and an empty file gives an empty array.
				while (true) {
					string line = sr.ReadLine();
					if (line == null) {
						break;
					}
					lines.Add(line);
				}
			}
			return lines.ToArray();
		}

		public static void WriteAllBytes(string path, byte[] bytes)
		{
			// The null check comes before the file is opened, so a null array leaves an existing
			// file untouched.
			if (bytes == null) {
				throw new ArgumentNullException();
			}
			// Create mode replaces any existing file, so the result holds exactly the given bytes.
			using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None)) {
				file.Write(bytes, 0, bytes.Length);
				file.Dispose();
			}
		}

		public static void WriteAllText(string path, string contents)
		{
			WriteAllText(path, contents, Encoding.Default);
		}

		public static void WriteAllText(string path, string contents, Encoding encoding)
		{
			// Null contents throw ArgumentNullException; empty contents create an empty file.
			if (contents == null) {
				throw new ArgumentNullException();
			}
			// The false argument means overwrite rather than append.
			using (StreamWriter sw = new StreamWriter(path, false, encoding)) {
				sw.Write(contents);
			}
		}

		public static void WriteAllLines(string path, string[] contents)
		{
			WriteAllLines(path, contents, Encoding.Default);
		}

		public static void WriteAllLines(string path, string[] contents, Encoding encoding)
		{
			// A null array throws ArgumentNullException before the file is opened.
			if (contents == null) {
				throw new ArgumentNullException();
			}
			using (StreamWriter sw = new StreamWriter(path, false, encoding)) {
				// WriteLine adds a line terminator after every element, including the last.
				foreach (string line in contents) {
					sw.WriteLine(line);
				}
			}
		}

		public static StreamWriter AppendText(string path)
		{
			// The true argument opens the writer in append mode, so existing content is kept.
			return new StreamWriter(path, true, Encoding.Default);
		}

		public static void AppendAllText(string path, string contents)
		{
			AppendAllText(path, contents, Encoding.Default);
		}

		public static void AppendAllText(string path, string contents, Encoding encoding)
		{
			if (String.IsNullOrEmpty(contents)) {
				throw new ArgumentNullException();
			}
			// Opens in append mode, so the text is added after the existing content.
			using (StreamWriter sw = new StreamWriter(path, true, encoding)) {
				sw.Write(contents);
			}
		}
	}
}

namespace System.IO {
	public abstract class FileSystemInfo : MarshalByRefObject {
		/// <summary>
		/// The full path, set by subclasses. FullName and ToString return it.
		/// </summary>
		protected internal string m_fullPath;

		public abstract string Name {
			get;
		}

		public abstract bool Exists {
			get;
		}

		public abstract void Delete();

		public virtual string FullName {
			get {
				return m_fullPath;
			}
		}

		/// <summary>
		/// Reads FullName, which is virtual, so an override in a subclass changes the extension
		/// reported.
		/// </summary>
		public string Extension {
			get {
				return Path.GetExtension(this.FullName);
			}
		}

		public void Refresh() {
		}

		public override string ToString() {
			return m_fullPath;
		}

		protected FileSystemInfo() {
		}
	}
}

namespace System.IO {
	[Serializable]
	public sealed class FileInfo : FileSystemInfo {
		/// <summary>
		/// The full path is resolved once here. Name and DirectoryName are derived from it on every
		/// access.
		/// </summary>
		public FileInfo(String fileName) {
			m_fullPath = Path.GetFullPath(fileName);
		}

		public override string Name {
			get {
				return Path.GetFileName(m_fullPath);
			}
		}

		public string DirectoryName {
			get {
				return Path.GetDirectoryName(m_fullPath);
			}
		}

		/// <summary>
		/// Not cached: every read of this property probes the file through File.Exists.
		/// </summary>
		public override bool Exists {
			get {
				return File.Exists(m_fullPath);
			}
		}

		/// <summary>
		/// Goes through File.Create, so the file is replaced and opened for ReadWrite with no
		/// sharing.
		/// </summary>
		public FileStream Create() {
			return File.Create(m_fullPath);
		}

		public override void Delete() {
			File.Delete(m_fullPath);
		}

		public override string ToString() {
			return m_fullPath;
		}
	}
}

namespace System.IO {
	public class FileStream : Stream {
		bool m_canRead;
		bool m_canWrite;
		bool m_canSeek;
		bool m_disposed;
		string m_pathName;
		/// <summary>
		/// Handle for ordinary files. Exactly one of m_pFile and m_pImageFile is set after a
		/// successful constructor, and Dispose clears it.
		/// </summary>
		unsafe void* m_pFile;
		/// <summary>
		/// Handle for "IMAGE:" paths, which are opened read-only through ImageFileStreamInternal.
		/// </summary>
		unsafe void* m_pImageFile;

		public FileStream(String path, FileMode mode) : this(path, mode, FileAccess.ReadWrite, FileShare.None, 0) {
		}

		public FileStream(String path, FileMode mode, FileAccess access) : this(path, mode, access, FileShare.None, 0) {
		}

		public FileStream(String path, FileMode mode, FileAccess access, FileShare share) : this (path, mode, access, share, 0) {
		}

		/// <summary>
		/// The checks run in a fixed order: null path, blank path, share mode, buffer size, then
		/// access. Only FileShare.None is supported, and any other value throws
		/// NotSupportedException.
		/// </summary>
		public unsafe FileStream(String path, FileMode mode, FileAccess access, FileShare share, int bufferSize) {
			if (path == null) {
				throw new ArgumentNullException();
			}
			if (String.IsNullOrEmpty(path.Trim())) {
				throw new ArgumentException();
			}
			if (share != FileShare.None) {
				throw new NotSupportedException();
			}
			if (bufferSize < 0) {
				throw new ArgumentOutOfRangeException();
			}
			// A negative bufferSize throws, and values from 0 to 7 are raised to 8.
			if (bufferSize < 8) {
				bufferSize = 8;
			}
			if (access < FileAccess.Read || access > FileAccess.ReadWrite) {
				throw new ArgumentOutOfRangeException();
			}
			m_pathName = path;
			const string kImageFileStreamKey = "IMAGE:";
			// A path starting with "IMAGE:" bypasses the FileMode switch. For example,
			// "IMAGE:data.bin" opens "data.bin" as UTF-8 bytes through ImageFileStreamInternal,
			// and only Read access is accepted.
			if (m_pathName.IndexOf(kImageFileStreamKey) == 0) {
				if (access != FileAccess.Read) {
					throw new NotSupportedException();
				}
				string pathName = m_pathName.Substring(kImageFileStreamKey.Length);
				byte[] pathNameBytes = Encoding.UTF8.GetBytes(pathName);
				m_pImageFile = ImageFileStreamInternal.OpenRead(pathNameBytes);
				if (m_pImageFile == null) {
					throw new IOException(String.Format("Could not open file: '{0}'", m_pathName));
				}
				// Image streams can read and seek but never write.
				m_canRead = true;
				m_canSeek = true;
			}
			else {
				switch (mode) {
					case FileMode.CreateNew:
						// Both tests reduce to requiring the Write bit, so Write and ReadWrite
						// pass and Read alone throws ArgumentException.
						if ((access & FileAccess.ReadWrite) == FileAccess.ReadWrite || (access & FileAccess.Write) == FileAccess.Write) {
							// Probes for an existing file by opening it. A non-null handle means
							// the file exists, so the probe handle is closed and IOException is
							// thrown.
							void* hTest = FileStreamInternal.Open(m_pathName, (int)FileStreamInternal.AccessModes.Open);
							if (hTest == null) {
								m_pFile = FileStreamInternal.Open(m_pathName, (int)FileStreamInternal.AccessModes.Create);
							}
							else {
								FileStreamInternal.Close(hTest);
								m_pFile = null;
								throw new IOException(String.Format("File already exists: '{0}'", m_pathName));
							}
						}
						else {
							throw new ArgumentException();
						}
					break;
					case FileMode.Create:
						if ((access & FileAccess.ReadWrite) == FileAccess.ReadWrite || (access & FileAccess.Write) == FileAccess.Write) {
							m_pFile = FileStreamInternal.Open(m_pathName, (int)FileStreamInternal.AccessModes.Create);
						}
						else {
							throw new ArgumentException();
						}
					break;
					case FileMode.Open:
						// Open mode is the only branch here that reports a missing file as
						// FileNotFoundException. The other modes fall through to the generic
						// IOException below.
						m_pFile = FileStreamInternal.Open(m_pathName, (int)FileStreamInternal.AccessModes.Open);
						if (m_pFile == null) {
							throw new FileNotFoundException("File not found", m_pathName);
						}
					break;
					case FileMode.Append:
						// Any access containing the Write bit is accepted, so Write and ReadWrite
						// both work with Append.
						if ((access & FileAccess.Write) != 0) {
							m_pFile = FileStreamInternal.Open(m_pathName, (int)FileStreamInternal.AccessModes.Append);
						}
						else {
							throw new ArgumentException();
						}
					break;
					case FileMode.OpenOrCreate:
						// First tries the Repair access mode on an existing file. If no handle
						// comes back, it falls back to the Create mode.
						m_pFile = FileStreamInternal.Open(m_pathName, (int)FileStreamInternal.AccessModes.Repair);
						if (m_pFile == null) {
							m_pFile = FileStreamInternal.Open(m_pathName, (int)FileStreamInternal.AccessModes.Create);
						}
					break;
					case FileMode.Truncate:
						if ((access & FileAccess.ReadWrite) == FileAccess.ReadWrite || (access & FileAccess.Write) == FileAccess.Write) {
							// Truncate requires the file to exist. The probe handle is closed
							// before the file is reopened with the same Create access mode that
							// FileMode.Create uses.
							void* hTest = FileStreamInternal.Open(m_pathName, (int)FileStreamInternal.AccessModes.Open);
							if (hTest == null) {
								throw new FileNotFoundException("File not found", m_pathName);
							}
							FileStreamInternal.Close(hTest);
							m_pFile = FileStreamInternal.Open(m_pathName, (int)FileStreamInternal.AccessModes.Create);
						}
						else {
							throw new ArgumentException();
						}
					break;
					default:
						throw new ArgumentOutOfRangeException();
				}
				// Any mode whose native open returned null ends here with IOException.
				if (m_pFile == null) {
					throw new IOException(String.Format("Could not open file: '{0}'", m_pathName));
				}
				// The read and write flags follow the access value: Read sets only m_canRead,
				// Write sets only m_canWrite, and ReadWrite sets both.
				if (access == FileAccess.Read || access == FileAccess.ReadWrite) {
					m_canRead = true;
				}
				if (access == FileAccess.Write || access == FileAccess.ReadWrite) {
					m_canWrite = true;
				}
				m_canSeek = true;
				m_disposed = false;
			}
		}

		/// <summary>
		/// m_disposed makes repeated calls do nothing. It closes whichever handle is set, then
		/// clears all capability flags, so CanRead, CanWrite and CanSeek report false afterwards.
		/// </summary>
		protected override unsafe void Dispose(bool disposing) {
			if (!m_disposed) {
				if (m_pFile != null) {
					FileStreamInternal.Close(m_pFile);
					m_pFile = null;
				}
				else if (m_pImageFile != null) {
					ImageFileStreamInternal.Close(m_pImageFile);
					m_pImageFile = null;
				}
				m_canRead = false;
				m_canWrite = false;
				m_canSeek = false;
				m_disposed = true;
			}
		}

		public override bool CanRead {
			get {
				return m_canRead;
			}
		}

		public override bool CanWrite {
			get {
				return m_canWrite;
			}
		}

		public override bool CanSeek {
			get {
				return m_canSeek;
			}
		}

		public virtual bool IsAsync {
			get {
				return false;
			}
		}

		/// <summary>
		/// Finds the length by saving the current position, seeking to the end and seeking back. At
		/// position 10 in a 100-byte file, it returns 100 and leaves the position at 10.
		/// </summary>
		public override unsafe long Length {
			get {
				if (m_disposed) {
					throw new ObjectDisposedException(ToString());
				}
				long length = 0;
				if (m_pFile != null) {
					long currentPosition = FileStreamInternal.Seek(m_pFile, 0, (int)FileStreamInternal.SeekOrigin.Current);
					length = FileStreamInternal.Seek(m_pFile, 0, (int)FileStreamInternal.SeekOrigin.End);
					FileStreamInternal.Seek(m_pFile, (int)currentPosition, (int)FileStreamInternal.SeekOrigin.Begin);
				}
				else if (m_pImageFile != null) {
					long currentPosition = ImageFileStreamInternal.Seek(m_pImageFile, 0, (int)FileStreamInternal.SeekOrigin.Current);
					length = ImageFileStreamInternal.Seek(m_pImageFile, 0, (int)FileStreamInternal.SeekOrigin.End);
					ImageFileStreamInternal.Seek(m_pImageFile, (int)currentPosition, (int)FileStreamInternal.SeekOrigin.Begin);
				}
				else {
					throw new IOException();
				}
				return length;
			}
		}

		/// <summary>
		/// Recomputed from the stored path on each access.
		/// </summary>
		public string Name {
			get {
				return Path.GetFullPath(m_pathName);
			}
		}

		public override unsafe long Position {
			get {
				if (m_disposed) {
					throw new ObjectDisposedException(ToString());
				}
				if (m_pFile != null) {
					// A seek of 0 from the current position returns the position without moving
					// it.
					return FileStreamInternal.Seek(m_pFile, 0, (int)FileStreamInternal.SeekOrigin.Current);
				}
				else if (m_pImageFile != null) {
					return ImageFileStreamInternal.Seek(m_pImageFile, 0, (int)FileStreamInternal.SeekOrigin.Current);
				}
				else {
					throw new IOException();
				}
			}
			// The checks run in a fixed order: disposed, not seekable, negative value, then a seek
			// from the beginning on whichever handle is open.
			set {
				if (m_disposed) {
					throw new ObjectDisposedException(ToString());
				}
				if (!CanSeek) {
					throw new NotSupportedException();
				}
				if (value < 0) {
					throw new ArgumentOutOfRangeException();
				}
				if (m_pFile != null) {
					FileStreamInternal.Seek(m_pFile, (int) value, (int)FileStreamInternal.SeekOrigin.Begin);
				}
				else if (m_pImageFile != null) {
					ImageFileStreamInternal.Seek(m_pImageFile, (int) value, (int)FileStreamInternal.SeekOrigin.Begin);
				}
				else {
					throw new IOException();
				}
			}
		}

		public override unsafe void Flush() {
			if (m_disposed) {
				throw new ObjectDisposedException(ToString());
			}
			// Only ordinary files are flushed; for image streams this does nothing.
			if (m_pFile != null) {
				FileStreamInternal.Flush(m_pFile);
			}
		}

		public override void SetLength(long value) {
			throw new NotSupportedException();
		}

		public override unsafe int Read(byte[] buffer, int offset, int count) {
			if (buffer == null) {
				throw new ArgumentNullException();
			}
			// offset + count may equal buffer.Length, which allows an empty range at the end of
			// the buffer.
			if (offset < 0 || count < 0 || offset + count > buffer.Length) {
				throw new ArgumentOutOfRangeException();
			}
			if (m_disposed) {
				throw new ObjectDisposedException(ToString());
			}
			if (!m_canRead) {
				throw new NotSupportedException();
			}
			// This early return avoids taking &buffer[offset] when offset equals buffer.Length.
			// With a 4-byte buffer, offset 4 and count 0, indexing buffer[4] would throw.
			if (count == 0) {
				return 0;
			}
			// The buffer is pinned so the native read can write into it directly, starting at
			// offset. The read may return fewer than count bytes.
			fixed (byte* fixedBuffer = &buffer[offset]) {
				if (m_pFile != null) {
					return FileStreamInternal.Read(m_pFile, fixedBuffer, count);
				}
				else if (m_pImageFile != null) {
					return ImageFileStreamInternal.Read(m_pImageFile, fixedBuffer, count);
				}
				else {
					throw new IOException();
				}
			}
		}

		public override unsafe long Seek(long offset, SeekOrigin origin) {
			if (m_disposed) {
				throw new ObjectDisposedException(ToString());
			}
			if (offset < 0 && offset > 0x7fffffff) {
				throw new ArgumentOutOfRangeException();
			}
			FileStreamInternal.SeekOrigin fileOrigin;
			// Maps the public SeekOrigin onto the native SeekOrigin. Any other value throws
			// ArgumentOutOfRangeException.
			switch (origin) {
			case SeekOrigin.Begin:
				fileOrigin = FileStreamInternal.SeekOrigin.Begin;
				break;
			case SeekOrigin.Current:
				fileOrigin = FileStreamInternal.SeekOrigin.Current;
				break;
			case SeekOrigin.End:
				fileOrigin = FileStreamInternal.SeekOrigin.End;
				break;
			default:
				throw new ArgumentOutOfRangeException();
			}
			// Returns the new position reported by the native seek.
			if (m_pFile != null) {
				return FileStreamInternal.Seek(m_pFile, (int) offset, (int) fileOrigin);
			}
			else if (m_pImageFile != null) {
				return ImageFileStreamInternal.Seek(m_pImageFile, (int) offset, (int) fileOrigin);
			}
			else {
				throw new IOException();
			}
		}

		public override unsafe void Write(byte[] buffer, int offset, int count) {
			if (buffer == null) {
				throw new ArgumentNullException();
			}
			if (offset < 0 || count < 0 || offset + count > buffer.Length) {
				throw new ArgumentOutOfRangeException();
			}
			if (m_disposed) {
				throw new ObjectDisposedException(ToString());
			}
			// Image streams never set m_canWrite, so the loop below only ever writes through
			// m_pFile.
			if (!m_canWrite) {
				throw new NotSupportedException();
			}
			// Writes repeat until every byte is written, advancing offset by each partial count. A
			// write of 0 bytes throws IOException rather than looping forever, and a count of 0
			// never enters the loop or indexes the buffer.
			while (count > 0) {
				int written;
				fixed (byte* fixedBuffer = &buffer[offset]) {
					written = FileStreamInternal.Write(m_pFile, fixedBuffer, count);
				}
				if (written == 0) {
					throw new IOException();
				}
				offset += written;
				count -= written;
			}
		}
	}
}
