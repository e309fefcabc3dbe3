/*
 * Declares ResetDevice, which takes a JSON parameter and returns no result.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Remoter
{
    public interface IResetDeviceRemoter
    {
        /// <summary>
        /// 重置终端
        /// </summary>
        void ResetDevice(JToken param);
    }
}
