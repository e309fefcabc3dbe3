/*
 * Full set of ModbusRTU device operations under one controller path: add, update, change type,
 * delete, fetch one, list and count. Every method is a single pass-through to the device service
 * field. The implementation registered under that resource name stores devices with a generated
 * GUID id and filters lists and counts by parent id. The controller keeps no state other than that
 * field.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Service;
using PelmeDor.P500.Service.Impl;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// ModbusRTU设备控制器
    /// </summary>
    [AppController("/ModbusRTU")]
    public class MoubusRTUDeviceController
    {
        /// <summary>
        /// ModbusRTU设备服务
        /// </summary>
        [AppResource("ModbusRTUDeviceService")]
        public IModbusRTUDeviceService DeviceService;

        /// <summary>
        /// 添加ModbusRTU设备
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>添加的ModbusRTU设备的编号</returns>
        [AppUri("AddDevice")]
        public string AddDevice([AppParameter]JToken param)
        {
            // Returns the id created by the service, which in the implementation shown is a new
            // GUID string, not any Id sent in the payload.
            return DeviceService.AddDevice(param);
        }

        /// <summary>
        /// 修改ModbusRTU设备
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter]JToken param)
        {
            // The payload may name the device by Id or DeviceId; the implementation falls back to
            // DeviceId when Id is empty.
            DeviceService.UpdateDevice(param);
        }

        /// <summary>
        /// 修改ModbusRTU设备的类型
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdateDeviceType")]
        public void UpdateDeviceType([AppParameter]JToken param)
        {
            // The implementation reads only ParentId and DeviceType from the payload, so the
            // change is keyed by parent rather than by device id.
            DeviceService.UpdateDeviceType(param);
        }

        /// <summary>
        /// 删除ModbusRTU设备
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter]string param)
        {
            // The string is used as the primary key of the device to delete.
            DeviceService.DeleteDevice(param);
        }

        /// <summary>
        /// 获取ModbusRTU设备
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>ModbusRTU设备</returns>
        [AppUri("GetDevice")]
        public JToken GetDevice([AppParameter]string param)
        {
            // Returns null when no device is found for that key.
            return DeviceService.GetDevice(param);
        }

        /// <summary>
        /// 获取ModbusRTU设备列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>ModbusRTU设备列表</returns>
        [AppUri("GetDeviceList")]
        public JArray GetDeviceList([AppParameter]string param)
        {
            // Returns null rather than an empty array when the parent has no devices, so callers
            // must check for null.
            return DeviceService.GetDeviceList(param);
        }

        /// <summary>
        /// 获取ModbusRTU设备数量
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>ModbusRTU设备数量</returns>
        [AppUri("GetDeviceCount")]
        public int GetDeviceCount([AppParameter]string param)
        {
            // Counts with the same escaped parent id filter as the list, without the ordering.
            return DeviceService.GetDeviceCount(param);
        }
    }
}
