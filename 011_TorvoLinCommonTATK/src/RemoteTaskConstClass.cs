using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 远程任务管理工具
    /// </summary>
    public static class RemoteTaskConstClass
    {
        #region 工具方法

        /// <summary>
        /// 生成一个调用标记
        /// </summary>
        public static string GenerateRequestId()
        {
            // A new Random each call is seeded from the clock, so calls made close together can
            // return the same id; values are non-negative, below int.MaxValue.
            var random = new Random();
            return random.Next().ToString();
        }

        /// <summary>
        /// 生成13位的时间戳
        /// </summary>
        /// <returns>13位时间戳</returns>
        public static string GenerateTimestamp()
        {
            DateTime time1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            DateTime currentTime = DateTime.UtcNow;
            // Unix milliseconds (UTC), rounded half away from zero; for dates after 2001 this is
            // 13 digits, e.g. 1700000000000.
            long unixTime = (long)Math.Round((currentTime - time1970).TotalMilliseconds, MidpointRounding.AwayFromZero);
            return unixTime.ToString();
        }

        /// <summary>
        /// 尝试获取目标数据的Json
        /// </summary>
        /// <param name="data">目标数据</param>
        /// <param name="json">获取到的Json</param>
        /// <returns>获取到的Json是否成功</returns>
        public static bool TryGetJson(byte[] data, out string json)
        {
            // An empty array yields false; a null array throws. Only the first byte is checked,
            // so any data starting with '{' counts as JSON without being parsed.
            var firstData = data.Length > 0 ? data[0] : (byte)0;
            var dataString = (char)firstData;
            if (dataString == '{')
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
        /// 尝试将数据数组转化为对象
        /// </summary>
        /// <param name="data">数据数组</param>
        /// <param name="type">要转化的类型</param>
        /// <param name="result">输出的结果</param>
        public static bool TryGetObject(byte[] data, Type type, out object result)
        {
            var resultBool = false;
            result = null;
            try
            {
                //转为对象
                int datsize = Marshal.SizeOf(type);
                IntPtr allocPtr = Marshal.AllocHGlobal(datsize);
                try
                {
                    // Copies at most the structure size, so longer input is truncated; shorter
                    // input leaves the rest of the buffer zero-filled.
                    Marshal.Copy(new byte[datsize], 0, allocPtr, datsize);
                    Marshal.Copy(data, 0, allocPtr, Math.Min(data.Length, datsize));
                    result = Marshal.PtrToStructure(allocPtr, type);
                    resultBool = true;
                }
                finally
                {
                    // Runs even when PtrToStructure throws, so the unmanaged buffer is always
                    // released.
                    Marshal.FreeHGlobal(allocPtr);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and reported through the false return instead of thrown;
                // result stays null.
                log.Error(ex, "将数据数组转化为对象时发生错误");
            }
            return resultBool;
        }

        /// <summary>
        /// 将Json转化为数据数组
        /// </summary>
        /// <param name="param">Json</param>
        /// <returns>数据数组</returns>
        public static byte[] ToByteArray(JToken param)
        {
            var dataString = param.ToString();
            var byteArray = Encoding.UTF8.GetBytes(dataString);
            return byteArray;
        }

        #endregion 工具方法

        #region 成员变量

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #endregion 成员变量
    }
}
