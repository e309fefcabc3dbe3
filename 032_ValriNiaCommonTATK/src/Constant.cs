/*
 * Computes the MD5 digest of a whole stream as a lowercase hex string. It rewinds the stream first
 * and feeds it to the hash in 1 MiB chunks, so a large stream is never held in memory at once.
 * TaskTypeEnum holds plain integer codes for task kinds rather than a C# enum.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using NLog;

namespace ValriNia.Common.TATK
{
    /// <summary>
    /// 任务类型。
    /// </summary>
    public class TaskTypeEnum
    {
        /// <summary>
        /// 短任务
        /// </summary>
        public const int Short = 0;
        /// <summary>
        /// 延时任务
        /// </summary>
        public const int WaitAndDelay = 1;
        /// <summary>
        /// 多任务
        /// </summary>
        public const int Multi = 2;
    }

    /// <summary>
    /// 任务常量类。
    /// </summary>
    public static class ConstantClass
    {
        /// <summary>
        /// 获取任务的MD5。
        /// </summary>
        /// <param name="stream">任务的数据流。</param>
        /// <returns>MD5结果。</returns>
        public static string GetStreamMD5(Stream stream)
        {
            // The stream is rewound, so the digest covers the full content whatever the current
            // position was; the stream must therefore be seekable.
            stream.Seek(0, SeekOrigin.Begin);

            // 1,048,576 bytes (1 MiB) per read; the same buffer is reused for every chunk.
            int buffSize = 1048576;
            byte[] buff = new byte[buffSize];

            var md5 = new MD5CryptoServiceProvider();
            md5.Initialize();
            long startPos = 0;
            while (startPos < stream.Length)
            {
                long offset = buffSize;
                // Clamps the last chunk: for a 2,500,000-byte stream the reads are 1,048,576,
                // 1,048,576 and 402,848 bytes.
                if (startPos + offset > stream.Length)
                {
                    offset = stream.Length - startPos;
                }

                stream.Read(buff, 0, Convert.ToInt32(offset));
                // Only the chunk that reaches the end goes through TransformFinalBlock, so in the
                // example above the first two chunks use TransformBlock. A stream of exactly
                // 1,048,576 bytes is a single final chunk.
                if (startPos + offset < stream.Length)
                {
                    md5.TransformBlock(buff, 0, Convert.ToInt32(offset), buff, 0);
                }
                else
                {
                    md5.TransformFinalBlock(buff, 0, Convert.ToInt32(offset));
                }

                startPos += buffSize;
            }
            // An empty stream skips the loop, so an empty final block is still needed to finish
            // the hash and yield the MD5 of no data.
            if (stream.Length == 0)
            {
                md5.TransformFinalBlock(buff, 0, 0);
            }
            if (startPos >= stream.Length)
            {
                byte[] result = md5.Hash;
                md5.Clear();
                StringBuilder sb = new StringBuilder(32);
                for (int i = 0; i < result.Length; i++)
                {
                    // "x2" writes each of the 16 digest bytes as two lowercase hex digits, giving
                    // 32 characters.
                    sb.Append(result[i].ToString("x2"));
                }
                return sb.ToString();
            }
            else
            {
                return null;
            }
        }
    }
}
