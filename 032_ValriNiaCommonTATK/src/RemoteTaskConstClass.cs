using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;

namespace ValriNia.Common.TATK
{
    /// <summary>
    /// 远程任务常量类
    /// </summary>
    public static class RemoteTaskConstClass
    {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 随机数生成器
        /// </summary>
        private static Random random = new Random();

        /// <summary>
        /// 随机数生成器线程锁
        /// </summary>
        private static Object randomLock = new Object();

        /// <summary>
        /// 生成请求ID
        /// </summary>
        public static string GenerateRequestId()
        {
            string result;
            lock (randomLock)
            {
                // Ids are non-negative ints, and two requests can receive the same id. The lock is
                // there because a shared Random instance must not be used from several threads at
                // once.
                result = random.Next().ToString();
            }
            return result;
        }

        /// <summary>
        /// 生成时间戳
        /// </summary>
        public static string GenerateTimestamp()
        {
            // The UTC epoch is compared with UTC now, so the result is Unix milliseconds.
            DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            DateTime nowTime = DateTime.UtcNow;
            long timestap = (long)Math.Round((nowTime - startTime).TotalMilliseconds, MidpointRounding.AwayFromZero);
            return timestap.ToString();
        }

        /// <summary>
        /// 从日志数据中，尝试获取数据对象
        /// </summary>
        /// <param name="data">日志数据</param>
        /// <param name="json">数据对象</param>
        /// <returns>成功获取数据对象返回true，失败返回false</returns>
        public static bool TryGetJson(byte[] data, out string json)
        {
            // Only the first byte is checked for '{'. An empty array yields false, and content is
            // not validated as JSON beyond that first character.
            byte b = data.Length > 0 ? data[0] : (byte)0;
            char c = (char)b;
            if (c == '{')
            {
                json = Encoding.UTF8.GetString(data);
                return true;
            }
            else
            {
                json = null;
                return false;
            }
        }

        /// <summary>
        /// 从日志数据中，尝试解析指定类的非托管数据，转化为对象
        /// </summary>
        /// <param name="data">日志数据</param>
        /// <param name="type">类型</param>
        /// <param name="result">结果对象</param>
        /// <returns>成功获取数据对象返回true，失败返回false</returns>
        public static bool TryGetObject(byte[] data, Type type, out object result)
        {
            bool isSuccess = false;
            result = null;
            try
            {
                int objSize = Marshal.SizeOf(type);
                IntPtr pStruct = Marshal.AllocHGlobal(objSize);
                try
                {
                    // At most objSize bytes are copied. When data is shorter, the rest of the
                    // unmanaged block is left zero-filled.
                    Marshal.Copy(new byte[objSize], 0, pStruct, objSize);
                    Marshal.Copy(data, 0, pStruct, Math.Min(data.Length, objSize));
                    result = Marshal.PtrToStructure(pStruct, type);
                    isSuccess = true;
                }
                finally
                {
                    Marshal.FreeHGlobal(pStruct);
                }
            }
            catch(Exception e)
            {
                log.Error(e, "将数据数组转化为对象时发生错误");
            }
            return isSuccess;
        }

        /// <summary>
        /// 将数据对象转化称数据数组
        /// </summary>
        /// <param name="param">数据对象</param>
        /// <returns>数据数组</returns>
        public static byte[] ToByteArray(JToken param)
        {
            // ToString uses the default indented JSON formatting, so the bytes include the line
            // breaks and spaces.
            string json = param.ToString();
            byte[] data = Encoding.UTF8.GetBytes(json);
            return data;
        }
    }
}
