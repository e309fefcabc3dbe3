/*
 * Reads slave devices through the view mapper and returns them as JSON. GetDeviceList returns null
 * instead of an empty array when nothing matches, and GetDevice returns null for an unknown
 * device.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P500.Dao;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "SlaveDeviceViewService", Type = typeof(ISlaveDeviceViewService))]
    public class SlaveDeviceViewServiceImpl: ISlaveDeviceViewService
    {
        [AppResource("SlaveDeviceViewMapper")]
        public ISlaveDeviceViewMapper ViewMapper;

        public JArray GetDeviceList(string param)
        {
            JArray jarr = null;
            // The mapper does the filtering; param is passed through unchanged.
            var list = ViewMapper.SelectDeviceList(param);
            if (list != null && list.Count > 0)
            {
                jarr = JArray.FromObject(list);
            }
            return jarr;
        }

        public JToken GetDevice(string param)
        {
            JToken tk = null;
            var entity = ViewMapper.SelectDevice(param);
            if (entity != null)
            {
                tk = JObject.FromObject(entity);
            }
            return tk;
        }

    }
}
