/*
 * Declares adding a list of slave devices passed as one JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    /// <summary>
    /// 从站设备中心远程访问器接口。
    /// </summary>
    public interface ISlaveDeviceHubRemoter
    {
        void AddDeviceList(JToken param);
    }
}
