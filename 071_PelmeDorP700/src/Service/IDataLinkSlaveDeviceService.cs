/*
 * Declares adding a list of slave devices under a JToken parameter, plus deleting, fetching and
 * clearing devices by string key.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 数据链路层从站设备服务。
    /// </summary>
    public interface IDataLinkSlaveDeviceService
    {
        void AddDeviceList(JToken param, JArray slaveJArray);
        void DeleteDevice(string param);
        JToken GetDevice(string param);
        void ClearDeviceList(string param);
    }
}
