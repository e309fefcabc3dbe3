using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// The devices returned are the ones attached to the given serial port.
    /// </summary>
    public interface IModBusPLCDeviceViewService
    {
        /// <summary>
        /// 查询设备列表
        /// </summary>
        /// <param name="param">串口编号id</param>
        /// <returns>JArray[设备信息]</returns>
        JArray GetDeviceList(string param);
    }
}
