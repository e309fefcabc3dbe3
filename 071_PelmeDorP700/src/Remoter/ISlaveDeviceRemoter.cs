/*
 * Declares adding a slave device described by one JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    /// <summary>
    /// 从站设备远程访问器接口。
    /// </summary>
    public interface ISlaveDeviceRemoter
    {
        void AddDevice(JToken param);
    }
}
