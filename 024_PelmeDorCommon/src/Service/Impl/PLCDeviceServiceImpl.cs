/*
 * Stores and reads PLC device records. Adds, single reads and deletes go through the entity
 * context by primary key, while updates go through a mapper that takes separate field values. List
 * and count queries build a WHERE text on parent_id, with single quotes doubled by EscapeSql so
 * that each value stays inside its quoted literal. Reads return null, not an empty object or
 * array, when nothing matches.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Dao;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IPLCDeviceService), Name = "PLCDeviceService")]
    public class PLCDeviceServiceImpl : IPLCDeviceService
    {

        #region 定义

        [AppResource("PLCDeviceDbContext")]
        public PLCDeviceDbContext DeviceDbContext;

        [AppResource("PLCDeviceMapper")]
        public IPLCDeviceMapper DeviceMapper;

        #endregion

        #region 设备
        /// <summary>
        /// Any Id in the incoming JSON is replaced by a fresh GUID string, which is also the return
        /// value, so the caller learns the new key only from this result.
        /// </summary>
        public String AddDevice(JToken param)
        {
            String deviceId = null;
            PLCDeviceEntity record = param.ToObject<PLCDeviceEntity>();
            deviceId = Guid.NewGuid().ToString();
            record.Id = deviceId;
            this.DeviceDbContext.Add(record);
            return deviceId;
        }
        public void UpdateDevice(JToken param)
        {
            // The key is accepted under either Id or DeviceId. Id wins unless it is absent or
            // empty; for example, {"DeviceId":"d1"} updates row d1.
            String id = param.Value<String>("Id");
            if (id == null || id.Length < 1)
            {
                id = param.Value<String>("DeviceId");
            }
           
            String name = param.Value<String>("Name");
            String slaveId = param.Value<String>("SlaveId");
            // Timeout is read as a string, like SlaveId, and handed to the mapper without
            // conversion.
            String timeout = param.Value<String>("Timeout");
            String remark = param.Value<String>("Description");
            DeviceMapper.UpdateDevice(id, name, slaveId, timeout, remark);
        }

        public void UpdateDeviceType(JToken param)
        {
            // The row key here is read from ParentId, not from Id.
            String id = param.Value<String>("ParentId");
            String deviceType = param.Value<String>("DeviceType");
            DeviceMapper.UpdateDeviceType(id, deviceType);
        }
      

        public void DeleteDevice(String param)
        {
           
            this.DeviceDbContext.DeleteByPrimaryKey(param);
        }

       

        public JToken GetDevice(String param)
        {
            JToken result = null;

            PLCDeviceEntity record = this.DeviceDbContext.SelectByPrimaryKey(param);
            if (record != null)
            {
                result = JObject.FromObject(record);
            }

            return result;
        }

        public JArray GetDeviceList(String param)
        {
            JArray result = null;

            // Rows are sorted by slave_id and then by createtime. An empty match gives null rather
            // than an empty JArray.
            List<PLCDeviceEntity> resultList = this.DeviceDbContext.SelectByWhere("parent_id = '" + EscapeSql(param) + "' ORDER BY slave_id, createtime ");
            if (resultList != null && resultList.Count > 0)
            {
                result = JArray.FromObject(resultList);
            }

            return result;
        }
        public int GetDeviceCount(String param)
        {
            int result = 0;
            // Counts every device whose parent_id equals the argument; 0 is the starting value
            // before the context answers.
            result = this.DeviceDbContext.CountByWhere("parent_id = '" + EscapeSql(param) + "'");
            return result;
        }
        #endregion

        /// <summary>
        /// Doubles each single quote, so a'b becomes a''b inside the quoted literal. A null value
        /// passes through, and string concatenation appends it as nothing.
        /// </summary>
        private static String EscapeSql(String value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }

}
