/*
 * Builds the byte frames and payloads used by remote file tasks. GetDataBytes and GetCancelBytes
 * fill a FileDataStruct and copy its marshaled form into a managed array, GetXmlBytes serializes
 * an XmlDocument, and CM720DecryptUpgradeFirmwareFile reads and AES-decrypts a firmware file. The
 * shared logger is the only state, and only the decryption path writes to it.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using NLog;
using ValriNia.Common.TATK;

namespace ValriNia.P700.Remoter
{
	public static class P700RemoteTaskManager
	{
		private static Logger log = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Returns one data frame whose length is always Marshal.SizeOf(FileDataStruct), however
		/// short the chunk. The chunk in frame.DataContent may be at most 2048 bytes; a longer one
		/// makes the copy loop throw IndexOutOfRangeException.
		/// </summary>
		public static Byte[] GetDataBytes(FileDataFrame frame, String methodName, String requestId, String md5, long fileSize, String cmd)
		{
			FileDataStruct st = new FileDataStruct();
			st.MethodName = methodName;
			st.RequestId = requestId;
			st.Cmd = cmd;
			st.FileSeek = Convert.ToInt32(frame.FileSeek);
			// A fileSize above Int32.MaxValue makes Convert.ToInt32 throw OverflowException.
			st.FileSize = Convert.ToInt32(fileSize);
			st.BufSize = frame.DataContent.Length;
			// The MD5 text is copied as UTF-8 bytes into a fixed 32-byte field: a 32-character hex
			// digest fills it exactly, a shorter string leaves trailing zeros, and anything past
			// 32 bytes is dropped.
			st.Md5 = new byte[32];
			byte[] md5bytes = Encoding.UTF8.GetBytes(md5);
			for (int i = 0; i < 32 && i < md5bytes.Length; ++i)
			{
				st.Md5[i] = md5bytes[i];
			}
			st.CurTime = RemoteTaskConstClass.GenerateTimestamp();
			st.Code = 0;
			// The unused tail of the 2048-byte buffer stays zero and BufSize says how many bytes
			// are real; a 500-byte chunk gives BufSize 500 followed by 1548 zero bytes.
			st.Buffer = new byte[2048];

			for (int i = 0; i < frame.DataContent.Length; ++i)
			{
				st.Buffer[i] = frame.DataContent[i];
			}
			Type t = typeof(FileDataStruct);
			int size = Marshal.SizeOf(t);
			// Marshaling into unmanaged memory and copying back is how the struct's declared
			// layout becomes a byte array; the unmanaged block is freed before returning.
			IntPtr structPtr = Marshal.AllocHGlobal(size);
			Marshal.StructureToPtr(st, structPtr, false);
			Byte[] bytes = new Byte[size];
			Marshal.Copy(structPtr, bytes, 0, size);
			Marshal.FreeHGlobal(structPtr);
			return bytes;
		}

		/// <summary>
		/// Same layout as a data frame but with Cmd "cancel", FileSeek 0 and BufSize 0, so the
		/// receiver can match it to the transfer by method name, request id, MD5 and file size.
		/// </summary>
		public static Byte[] GetCancelBytes(String methodName, String requestId, String md5, long fileSize)
		{
			FileDataStruct st = new FileDataStruct();
			st.MethodName = methodName;
			st.RequestId = requestId;
			st.Cmd = "cancel";
			st.FileSeek = 0;
			st.FileSize = Convert.ToInt32(fileSize);
			st.BufSize = 0;
			st.Md5 = new byte[32];
			byte[] md5bytes = Encoding.UTF8.GetBytes(md5);
			for (int i = 0; i < 32 && i < md5bytes.Length; ++i)
			{
				st.Md5[i] = md5bytes[i];
			}
			st.CurTime = RemoteTaskConstClass.GenerateTimestamp();
			st.Code = 0;
			// The buffer carries no data here and stays all zero.
			st.Buffer = new byte[2048];
			Type t = typeof(FileDataStruct);
			int size = Marshal.SizeOf(t);
			IntPtr structPtr = Marshal.AllocHGlobal(size);
			Marshal.StructureToPtr(st, structPtr, false);
			Byte[] bytes = new Byte[size];
			Marshal.Copy(structPtr, bytes, 0, size);
			Marshal.FreeHGlobal(structPtr);
			return bytes;
		}


		/// <summary>
		/// Save writes the whole document into a fresh MemoryStream, and ToArray returns every
		/// written byte regardless of position; the Seek on the empty stream changes nothing.
		/// </summary>
		public static Byte[] GetXmlBytes(XmlDocument doc)
		{
			MemoryStream ms = new MemoryStream();
			ms.Seek(0, SeekOrigin.Begin);
			doc.Save(ms);
			return ms.ToArray();
		}

		/// <summary>
		/// Returns the decrypted firmware bytes, or null when the path does not exist, the file is
		/// empty, or decryption throws (the error is then logged).
		/// </summary>
		public static byte[] CM720DecryptUpgradeFirmwareFile(String param)
		{
			byte[] bytes = null;
			if (System.IO.File.Exists(param))
			{
				byte[] EncryptData = System.IO.File.ReadAllBytes(param);
				if (EncryptData != null && EncryptData.Length != 0)
				{
					string pwd = "<firmware-salt-phrase>";
					string salt = "<firmware-password>";
					byte[] saltBytes = System.Text.Encoding.UTF8.GetBytes(pwd);
					// Key material comes from Rfc2898DeriveBytes (PBKDF2 with HMAC-SHA1, 1000
					// iterations for this constructor), using the pwd string's UTF-8 bytes as salt
					// and the salt string as password.
					System.Security.Cryptography.Rfc2898DeriveBytes r = new System.Security.Cryptography.Rfc2898DeriveBytes(salt, saltBytes);
					var aes = new System.Security.Cryptography.AesManaged();

					// For AesManaged these maxima are a 128-bit block and a 256-bit key, so the
					// key takes 32 derived bytes and the IV 16.
					aes.BlockSize = aes.LegalBlockSizes[0].MaxSize;
					aes.KeySize = aes.LegalKeySizes[0].MaxSize;

					// GetBytes continues one derived stream, so the key must be drawn before the
					// IV; swapping the two calls yields different values and decryption fails.
					aes.Key = r.GetBytes(aes.KeySize / 8);
					aes.IV = r.GetBytes(aes.BlockSize / 8);
					var ct = aes.CreateDecryptor();
					MemoryStream ms = new MemoryStream();
					System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, ct, System.Security.Cryptography.CryptoStreamMode.Write);
					// With AesManaged's default CBC mode and PKCS7 padding, Close finishes the
					// last block and checks the padding, so a wrong key or a truncated file
					// usually throws here and bytes stays null.
					try
					{
						cs.Write(EncryptData, 0, EncryptData.Length);
						cs.Flush();
						cs.Close();
						bytes = ms.ToArray();
					}
					catch (Exception ex)
					{
						log.Error(ex, "CM720固件升级文件解密失败");
					}
					ms.Close();
					ct.Dispose();
					aes.Clear();
				}
			}
			return bytes;
		}
	}
}
