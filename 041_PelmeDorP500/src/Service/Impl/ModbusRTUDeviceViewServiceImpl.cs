/*
 * Turns the view mapper's entities into JSON for callers: a single device becomes a JObject and a
 * parent's devices become a JArray, each built by Newtonsoft's FromObject from the entity's public
 * members.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using PelmeDor.P500.Dao;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// Modbus RTU设备视图服务实现
    /// </summary>
    [AppService(Name = "ModbusRTUDeviceViewService", Type = typeof(IModbusRTUDeviceViewService))]
    public class ModbusRTUDeviceViewServiceImpl : IModbusRTUDeviceViewService
    {
        /// <summary>
        /// Modbus RTU设备视图映射器
        /// </summary>
        [AppResource("ModbusRTUDeviceViewMapper")]
        public IModbusRTUDeviceViewMapper ModbusRTUDeviceMapper;

        public JToken GetDevice(string param)
        {
            JToken deviceJToken = null;
            ModbusRTUDeviceViewEntity deviceEntity = ModbusRTUDeviceMapper.SelectDevice(param);
            // When no row matches, the result is null, not an empty object.
            if (deviceEntity != null)
            {
                deviceJToken = JObject.FromObject(deviceEntity);
            }
            return deviceJToken;
        }

        public JArray GetDeviceListByParentId(string param)
        {
            JArray deviceJArray = null;
            List<ModbusRTUDeviceViewEntity> deviceEntityList = ModbusRTUDeviceMapper.SelectDeviceListByParentId(param);
            // The mapper returns null when there are no rows, so a parent with no devices gives
            // null here rather than an empty array.
            if (deviceEntityList != null)
            {
                deviceJArray = JArray.FromObject(deviceEntityList);
            }
            return deviceJArray;
        }
    }
}
