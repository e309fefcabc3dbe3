/*
 * Stores ModbusRTU devices through a database context for inserts, key lookups, deletes and
 * filtered queries, and through a mapper for field updates. JSON input is turned into an entity on
 * add, and entities are turned back into JSON on read, with null returned when nothing is found.
 * List and count queries build a text WHERE clause on parent_id, and the value first goes through
 * EscapeSqlValue to double any single quotes.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using PelmeDor.P500.Entity;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Dao;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// ModbusRTU设备服务实现
    /// </summary>
    [AppService(Name = "ModbusRTUDeviceService", Type = typeof(IModbusRTUDeviceService))]
    public class ModbusRTUDeviceServiceImpl : IModbusRTUDeviceService
    {
        /// <summary>
        /// ModbusRTU设备数据库上下文
        /// </summary>
        [AppResource("ModbusRTUDeviceDbContext")]
        public ModbusRTUDeviceDbContext DeviceDbContext;

        /// <summary>
        /// ModbusRTU设备映射器
        /// </summary>
        [AppResource("ModbusRTUDeviceMapper")]
        public IModbusRTUDeviceMapper DeviceMapper;

        /// <summary>
        /// 添加ModbusRTU设备
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>添加的ModbusRTU设备的编号</returns>
        public string AddDevice(JToken param)
        {
            string deviceId = null;
            // Deserialises the payload straight into the entity, so its property names must match
            // the entity's.
            ModbusRTUDeviceEntity device = param.ToObject<ModbusRTUDeviceEntity>();
            // A fresh GUID in the default 36-character hyphenated form replaces any Id from the
            // payload and is the value returned.
            deviceId = Guid.NewGuid().ToString();
            device.Id = deviceId;
            DeviceDbContext.Add(device);
            return deviceId;
        }

        /// <summary>
        /// 修改ModbusRTU设备
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdateDevice(JToken param)
        {
            // Accepts either Id or DeviceId, with Id winning when it is non-empty; if both are
            // missing the id is null.
            string deviceId = param.Value<string>("Id");
            if (deviceId == null || deviceId.Length < 1)
            {
                deviceId = param.Value<string>("DeviceId");
            }
            string name = param.Value<string>("Name");
            // SlaveId, Timeout, Interval and ScanRate are read as strings and handed to the mapper
            // in that form.
            string slaveId = param.Value<string>("SlaveId");
            string timeout = param.Value<string>("Timeout");
            string interval = param.Value<string>("Interval");
            string scanRate = param.Value<string>("ScanRate");
            bool changed = param.Value<bool>("Changed");
            string description = param.Value<string>("Description");
            // Every field is passed on even if it is absent from the payload, so absent string
            // fields arrive as null; what a null does is decided by the mapper.
            DeviceMapper.UpdateDevice(deviceId, name, slaveId, timeout, interval, scanRate, changed, description);
        }

        /// <summary>
        /// 修改ModbusRTU设备的类型
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdateDeviceType(JToken param)
        {
            // Only ParentId and DeviceType are used, so the change is addressed by parent rather
            // than by device id.
            string parentId = param.Value<string>("ParentId");
            string deviceType = param.Value<string>("DeviceType");
            DeviceMapper.UpdateDeviceType(parentId, deviceType);
        }

        /// <summary>
        /// 删除ModbusRTU设备
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteDevice(string param)
        {
            // The string is taken as the primary key.
            DeviceDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 获取ModbusRTU设备
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>ModbusRTU设备</returns>
        public JToken GetDevice(string param)
        {
            JToken deviceJToken = null;
            // When SelectByPrimaryKey yields null, the method returns null rather than an empty
            // object.
            ModbusRTUDeviceEntity device = DeviceDbContext.SelectByPrimaryKey(param);
            if (device != null)
            {
                deviceJToken = JObject.FromObject(device);
            }
            return deviceJToken;
        }

        /// <summary>
        /// 获取ModbusRTU设备列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>ModbusRTU设备列表</returns>
        public JArray GetDeviceList(string param)
        {
            JArray deviceJArray = null;
            // Example: a parent id of a'b gives the clause parent_id = 'a''b' ORDER BY slave_id,
            // createtime. A null id concatenates as an empty string, giving parent_id = ''.
            List<ModbusRTUDeviceEntity> deviceList = DeviceDbContext.SelectByWhere("parent_id = '" + EscapeSqlValue(param) + "' ORDER BY slave_id, createtime ");
            // No matching rows give null, not an empty JArray.
            if (deviceList != null && deviceList.Count > 0)
            {
                deviceJArray = JArray.FromObject(deviceList);
            }
            return deviceJArray;
        }

        /// <summary>
        /// 获取ModbusRTU设备数量
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>ModbusRTU设备数量</returns>
        public int GetDeviceCount(string param)
        {
            // Uses the same escaped parent filter as GetDeviceList.
            return DeviceDbContext.CountByWhere("parent_id = '" + EscapeSqlValue(param) + "'");
        }

        /// <summary>
        /// 转义SQL字符串值中的单引号
        /// </summary>
        /// <param name="value">值</param>
        /// <returns>转义后的值</returns>
        private static string EscapeSqlValue(string value)
        {
            // Null passes through unchanged, so the caller's string concatenation decides how it
            // appears in the SQL.
            if (value == null)
            {
                return null;
            }
            // Doubling each single quote keeps the value inside its SQL string literal; for
            // example, it's becomes it''s.
            return value.Replace("'", "''");
        }
    }
}
