/*
 * Manages ModBus device records the same way the port service does: JSON input becomes a
 * ModBusDeviceEntity for insert or update through the database context, and rows come back as
 * JSON. Deletion is the one operation routed through the mapper instead of the context. Lists are
 * filtered by parent id with no ordering clause, so row order is whatever the database returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ModBus设备服务
    /// </summary>
    [AppService(Names = new string[] { "ModBusDeviceService" }, Types = new Type[] { typeof(IModBusDeviceService) })]
    public class ModBusDeviceServiceImpl : IModBusDeviceService
    {
        /// <summary>
        /// ModBus设备数据库上下文
        /// </summary>
        [AppResource("ModBusDeviceDbContext")]
        public ModBusDeviceDbContext DeviceDbContext;

        /// <summary>
        /// ModBus设备映射器
        /// </summary>
        [AppResource("ModBusDeviceMapper")]
        public IModBusDeviceMapper DeviceMapper;
        
        /// <summary>
        /// 添加设备
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回设备Id</returns>
        public string AddDevice(JToken param)
        {
            string deviceId = null;
            ModBusDeviceEntity device = param.ToObject<ModBusDeviceEntity>();
            // Any Id already in the JSON is overwritten by a new GUID, and that same string is
            // returned so the caller can refer to the new device.
            deviceId = Guid.NewGuid().ToString();
            device.Id = deviceId;
            this.DeviceDbContext.Add(device);
            return deviceId;
        }

        /// <summary>
        /// 修改设备
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdateDevice(JToken param)
        {
            ModBusDeviceEntity device = param.ToObject<ModBusDeviceEntity>();
            this.DeviceDbContext.Update(device);
        }

        /// <summary>
        /// 删除设备
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteDevice(string param)
        {
            // The raw id string is handed to the mapper unchanged; unlike the list query, no
            // quoting is applied here.
            this.DeviceMapper.DeleteDevice(param);
        }

        /// <summary>
        /// 获取设备
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回设备</returns>
        public JToken GetDevice(string param)
        {
            JToken device = null;
            ModBusDeviceEntity deviceInfo = this.DeviceDbContext.SelectByPrimaryKey(param);
            device = JObject.FromObject(deviceInfo);
            return device;
        }

        /// <summary>
        /// 获取设备列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回设备列表</returns>
        public JArray GetDeviceList(string param)
        {
            JArray deviceArray = null;
            // Null becomes an empty string and single quotes are doubled, so parent a'b produces
            // parent_id = 'a''b'.
            List<ModBusDeviceEntity> deviceList = this.DeviceDbContext.SelectByWhere("parent_id = '" + (param ?? string.Empty).Replace("'", "''") + "'");
            // Both a null list and an empty list lead to a null result, not an empty JArray.
            if (deviceList != null && deviceList.Count > 0)
            {
                deviceArray = JArray.FromObject(deviceList);
            }
            return deviceArray;
        }
    }
}
