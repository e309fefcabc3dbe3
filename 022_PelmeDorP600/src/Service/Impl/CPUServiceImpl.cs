/*
 * Stores and reads CPU device rows through two injected data objects: CPUDbContext inserts,
 * deletes and selects, and ICPUMapper applies updates. Results are Newtonsoft JSON built from the
 * entity, or null when no row is found.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Dao;
using PelmeDor.P600.Entity;
using System;
using System.Collections.Generic;

namespace PelmeDor.P600.Service.Impl
{

    [AppService(Name = "CPUService", Type = typeof(ICPUService))]
    public class CPUServiceImpl : ICPUService
    {

        [AppResource("CPUDbContext")]
        public CPUDbContext DeviceDbContext;

        [AppResource("CPUMapper")]
        public ICPUMapper DeviceMapper;

        /// <summary>
        /// Any Id in the incoming JSON is replaced by a new GUID, and that GUID is what the caller
        /// gets back.
        /// </summary>
        public string AddDevice(JToken param)
        {
            string deviceId = null;
            CPUEntity entity = param.ToObject<CPUEntity>();
            deviceId = Guid.NewGuid().ToString();
            entity.Id = deviceId;
            DeviceDbContext.Add(entity);
            return deviceId;
        }

        public void UpdateDevice(JToken param)
        {
            DeviceMapper.UpdateDevice(param);
        }

        public void UpdateIPAddress(JToken param)
        {
            // Only DeviceId and IPAddress are read from the token; other fields are ignored.
            string deviceId = param.Value<string>("DeviceId");
            string ipAddress = param.Value<string>("IPAddress");
            DeviceMapper.UpdateIPAddress(deviceId, ipAddress);
        }

        public void DeleteDevice(string param)
        {
            DeviceDbContext.DeleteByPrimaryKey(param);
        }

        public JToken GetDevice(string param)
        {
            JToken data = null;
            CPUEntity entity = null;
            // When no id is given, the first entity in the SelectAll result is used, so a caller
            // can fetch a device without knowing its key. An empty table still gives null.
            if (string.IsNullOrEmpty(param)) 
            {
                List<CPUEntity> entityList = DeviceDbContext.SelectAll();
                if (entityList!= null && entityList.Count>0)
                {
                    entity = entityList[0];
                }
            }
            else
            {
                entity = DeviceDbContext.SelectByPrimaryKey(param);
            }
            if (entity != null)
            {
                data = JObject.FromObject(entity);
            }
            return data;
        }

    }

}
