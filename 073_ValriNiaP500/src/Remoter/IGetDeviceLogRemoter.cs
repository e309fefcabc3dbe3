/*
 * Declares GetDeviceLog, which takes a JSON parameter and has no return value.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Remoter
{
    public interface IGetDeviceLogRemoter
    {
        /// <summary>
        /// 获取终端日志
        /// </summary>
        void GetDeviceLog(JToken param);
    }
}
