/*
 * Declares UpdateDevice, which takes a JSON parameter and returns no result.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Remoter
{
    public interface IUpdateDeviceRemoter
    {
        /// <summary>
        /// 更新设备配置
        /// </summary>
        void UpdateDevice(JToken param);
    }
}
