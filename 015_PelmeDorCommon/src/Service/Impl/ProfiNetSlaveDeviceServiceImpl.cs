/*
 * Maintains slave device records: creates them from JSON with a generated GUID key, changes
 * PNName, Name and Description through DeviceMapper, and deletes or reads them by key through
 * DeviceDbContext. Devices can also be listed by parent_id, in whatever order the DbContext
 * yields, since no ORDER BY is given. Reads give null when nothing is found.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetSlaveDeviceService", Type = typeof(IProfiNetSlaveDeviceService))]
    public class ProfiNetSlaveDeviceServiceImpl : IProfiNetSlaveDeviceService
    {
        [AppResource("ProfiNetSlaveDeviceDbContext")]
        public ProfiNetSlaveDeviceDbContext DeviceDbContext;

        [AppResource("ProfiNetSlaveDeviceMapper")]
        public IProfiNetSlaveDeviceMapper DeviceMapper;

        /// <summary>
        /// The generated id replaces any Id sent in the JSON and is the value returned.
        /// </summary>
        public string AddDevice(JToken param)
        {
            string id = null;
            ProfiNetSlaveDeviceEntity deviceEntity = param.ToObject<ProfiNetSlaveDeviceEntity>();
            id = Guid.NewGuid().ToString();
            deviceEntity.Id = id;
            DeviceDbContext.Add(deviceEntity);
            return id;
        }

        public void UpdateDevice(JToken param)
        {
            // Keys are matched exactly; a key absent from the JSON passes null to the mapper for
            // that value.
            string deviceId = param.Value<string>("DeviceId");
            string pNName = param.Value<string>("PNName");
            string name = param.Value<string>("Name");
            string description = param.Value<string>("Description");
            DeviceMapper.UpdateDevice(deviceId,pNName,name,description);
        }

        public void DeleteDevice(string param)
        {
            DeviceDbContext.DeleteByPrimaryKey(param);
        }

        public JToken GetDevice(string param)
        {
            JToken deviceToken = null;
            ProfiNetSlaveDeviceEntity device = DeviceDbContext.SelectByPrimaryKey(param);
            if (device != null)
            {
                deviceToken = JObject.FromObject(device);
            }
            return deviceToken;
        }

        public JArray GetDeviceList(string param)
        {
            JArray deviceArray = null;
            // Quotes in the parent id are doubled to keep it inside the literal; unlike the module
            // lists, this query sets no order.
            List<ProfiNetSlaveDeviceEntity> deviceEntityList = DeviceDbContext.SelectByWhere($"parent_id = '{param?.Replace("'", "''")}'");
            if (deviceEntityList != null && deviceEntityList.Count > 0)
            {
                deviceArray = JArray.FromObject(deviceEntityList);
            }
            // Null rather than an empty array when no device matches the parent.
            if (deviceArray != null && deviceArray.Count > 0)
            {
                return deviceArray;
            }
            else
            {
                return null;
            }
        }
    }


}
