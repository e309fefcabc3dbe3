/*
 * Declares adding a CM720 slave device described by one JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    /// <summary>
    /// 从站设备（CM720）远程访问器接口。
    /// </summary>
    public interface ICM720SlaveDeviceRemoter
    {
        void AddDevice(JToken param);
    }
}
