/*
 * Declares GetDevice, which takes a JSON search parameter and returns a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Remoter
{
    public interface IGetDeviceRemoter
    {
        /// <summary>
        /// 通过设备编号或设备序列号搜索设备信息
        /// </summary>
        JToken GetDevice(JToken param);
    }
}
