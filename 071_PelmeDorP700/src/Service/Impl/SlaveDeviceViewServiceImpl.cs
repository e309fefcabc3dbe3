/*
 * Reads slave device view records through ViewMapper and converts them to JSON, either as a list
 * selected by a string parameter or as a single record.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using PelmeDor.P700.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(Names = new String[] { "SlaveDeviceViewService" },
            Types = new Type[] { typeof(ISlaveDeviceViewService) })]
    public class SlaveDeviceViewServiceImpl : ISlaveDeviceViewService
    {

        [AppResource("SlaveDeviceViewMapper")]
        public ISlaveDeviceViewMapper ViewMapper;

        public JArray GetDeviceList(String param)
        {
            JArray back = null;
            List<SlaveDeviceViewEntity> entityList = ViewMapper.SelectDeviceList(param);
            // A null list and an empty list both give null, so callers never receive an empty
            // array.
            if (entityList != null && entityList.Count > 0)
            {
                back = JArray.FromObject(entityList);
            }
            return back;
        }

        public JToken GetDevice(String param)
        {
            JToken back = null;
            SlaveDeviceViewEntity entity = ViewMapper.SelectDevice(param);
            // When there is no matching record, the result is null instead of an empty object.
            if (entity != null)
            {
                back = JObject.FromObject(entity);
            }
            return back;
        }

    }

}
