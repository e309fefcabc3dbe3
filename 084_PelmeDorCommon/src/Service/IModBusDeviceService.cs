using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// A device is built from project, comm mode, model and slave station model, and AddDevice
    /// returns its id.
    /// </summary>
    public interface IModBusDeviceService
    {
        /// <summary>
        /// 添加设备
        /// </summary>
        /// <param name="param">项目信息 来自ModBusProjectMaintenanceTree,
        /// 通信方式key来自CommModeConfigStore,猁类型model,从站型号slaveStationModel
        /// </param>
        string AddDevice(JToken param);

        /// <summary>
        /// 修改设备
        /// </summary>
        void UpdateDevice(JToken param);

        /// <summary>
        /// 删除设备
        /// </summary>
        /// <param name="param">设备编号</param>
        void DeleteDevice(string param);

        /// <summary>
        /// 查询设备
        /// </summary>
        /// <param name="param">设备编号</param>
        JToken GetDevice(string param);

        /// <summary>
        /// 查询设备列表
        /// </summary>
        JArray GetDeviceList(string param);
    }
}
