/*
 * Adds, updates, deletes and reads slave device rows. Insert, whole-entity update and read by key
 * use SlaveDeviceDbContext, while the IP address update and the delete go through
 * ISlaveDeviceMapper. New devices get a GUID id that AddDevice returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P500.Dao;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Names = new[] { "SlaveDeviceService" }, Types = new[] { typeof(ISlaveDeviceService) })]
    public class SlaveDeviceServiceImpl : ISlaveDeviceService
    {
        [AppResource("SlaveDeviceDbContext")]
        public SlaveDeviceDbContext DeviceDbContext;

        [AppResource("SlaveDeviceMapper")]
        public ISlaveDeviceMapper DeviceMapper;
        public string AddDevice(JToken param)
        {
            string id = null;
            SlaveDeviceEntity entity = param.ToObject<SlaveDeviceEntity>();

            // Any Id sent in the JSON is overwritten by this GUID.
            id = Guid.NewGuid().ToString();
            entity.Id = id;
            DeviceDbContext.Add(entity);
            return id;
        }

        public void UpdateDevice(JToken param)
        {

            // Fields missing from the JSON keep the entity's defaults, which Update then receives.
            SlaveDeviceEntity entity = param.ToObject<SlaveDeviceEntity>();
            DeviceDbContext.Update(entity);
        }

        public void UpdateIPAddress(JToken param)
        {
            string deviceId = param.Value<string>("DeviceId");
            string IPAddress = param.Value<string>("IPAddress");
            // Both addresses are passed together; a missing key arrives at the mapper as null.
            string IPAddress2 = param.Value<string>("IPAddress2");
            DeviceMapper.UpdateIPAddress(deviceId, IPAddress, IPAddress2);
        }

        public void DeleteDevice(string param)
        {
            // Deletion goes through the mapper rather than the DbContext, so what it removes is
            // decided there.
            DeviceMapper.DeleteDevice(param);
        }

        public JToken GetDevice(string param)
        {
            var entity = DeviceDbContext.SelectByPrimaryKey(param);
            return JObject.FromObject(entity);
        }
    }
}
