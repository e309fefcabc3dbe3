/*
 * Computes the MD5 of a whole seekable stream and returns it as lowercase hex. It rewinds the
 * stream first, then feeds it to the hash in 1 MiB chunks. Every chunk but the last goes in as an
 * ordinary block, and the last goes in as the final block.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TorvoLin.Common.TATK
{
    static public class ConstantClass
    {
        static public string GetStreamMD5(Stream stream)
        {
            stream.Seek(0, SeekOrigin.Begin);

            Int32 maxLen = 1024 * 1024;
            byte[] buffer = new byte[maxLen];

            MD5CryptoServiceProvider md5Crypto = new MD5CryptoServiceProvider();
            md5Crypto.Initialize();

            long offset = 0;
            while (offset < stream.Length)
            {
                long readLen = maxLen;
                if (offset + readLen > stream.Length)
                {
                    readLen = stream.Length - offset;
                }

                stream.Read(buffer, 0, Convert.ToInt32(readLen));

                // A chunk that ends exactly at the stream's end is final: for a 2.5 MiB stream the
                // chunks are 1 MiB, 1 MiB, then the final 0.5 MiB.
                if (offset + readLen < stream.Length)
                {//不是最后一块
                    md5Crypto.TransformBlock(buffer, 0, Convert.ToInt32(readLen), buffer, 0);
                }
                else
                {//最后一块 
                    md5Crypto.TransformFinalBlock(buffer, 0, Convert.ToInt32(readLen));
                }

                offset += maxLen;
            }

            if (offset >= stream.Length)
            {
                byte[] md5 = md5Crypto.Hash;
                md5Crypto.Clear();

                // Each hash byte becomes two lowercase hex digits, so the 16-byte MD5 gives 32
                // characters.
                StringBuilder builder = new StringBuilder(32);
                for (int i = 0; i < md5.Length; i++)
                {
                    builder.Append(md5[i].ToString("x2"));
                }

                return builder.ToString();
            }

            return null;
        }
    }
}
