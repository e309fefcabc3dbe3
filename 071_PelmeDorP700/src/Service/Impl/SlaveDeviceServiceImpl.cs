/*
 * Handles slave device records. Adds and updates map the JSON onto SlaveDeviceEntity and go
 * through DeviceDbContext, while deletes and IP address changes go through DeviceMapper. Reads
 * look up a record by primary key through the context.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P700.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(Names = new String[] { "SlaveDeviceService" },
            Types = new Type[] { typeof(ISlaveDeviceService) })]
    public class SlaveDeviceServiceImpl : ISlaveDeviceService
    {

        [AppResource("SlaveDeviceDbContext")]
        public SlaveDeviceDbContext DeviceDbContext;

        [AppResource("SlaveDeviceMapper")]
        public ISlaveDeviceMapper DeviceMapper;

        public String AddDevice(JToken param)
        {
            String back = null;
            SlaveDeviceEntity entity = param.ToObject<SlaveDeviceEntity>();
            // Any Id in the incoming JSON is replaced by a fresh GUID string in the 36-character
            // hyphenated form. That same string is returned so the caller can refer to the new
            // device.
            back = Guid.NewGuid().ToString();
            entity.Id = back;
            DeviceDbContext.Add(entity);
            return back;
        }

        public void UpdateDevice(JToken param)
        {
            SlaveDeviceEntity entity = param.ToObject<SlaveDeviceEntity>();
            DeviceDbContext.Update(entity);
        }

        public void UpdateIPAddress(JToken param)
        {
            // A missing DeviceId or IPAddress key reads as null, and that null is passed on to the
            // mapper as is.
            String deviceId = param.Value<String>("DeviceId");
            String ipAddress = param.Value<String>("IPAddress");
            DeviceMapper.UpdateIPAddress(deviceId, ipAddress);
        }

        public void DeleteDevice(String param)
        {
            DeviceMapper.DeleteDevice(param);
        }

        public JToken GetDevice(String param)
        {
            JToken back = null;
            SlaveDeviceEntity entity = DeviceDbContext.SelectByPrimaryKey(param);
            // When no record has that key, the result is null rather than an empty object.
            if (entity != null)
            {
                back = JObject.FromObject(entity);
            }
            return back;
        }

    }

}
