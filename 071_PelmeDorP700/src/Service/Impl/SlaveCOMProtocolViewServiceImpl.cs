/*
 * Fetches the protocol view records that ViewMapper selects for the given string and returns them
 * as a JSON array of serialized SlaveCOMProtocolViewEntity objects.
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
    [AppService(Names = new String[] { "SlaveCOMProtocolViewService" },
            Types = new Type[] { typeof(ISlaveCOMProtocolViewService) })]
    public class SlaveCOMProtocolViewServiceImpl : ISlaveCOMProtocolViewService
    {

        [AppResource("SlaveCOMProtocolViewMapper")]
        public ISlaveCOMProtocolViewMapper ViewMapper;

        public JArray GetProtocolList(String param)
        {
            JArray back = null;
            List<SlaveCOMProtocolViewEntity> entityList = ViewMapper.SelectProtocolList(param);
            // A null list and an empty list from the mapper both give null, so callers never
            // receive an empty array.
            if (entityList != null && entityList.Count > 0)
            {
                back = JArray.FromObject(entityList);
            }
            return back;
        }

    }

}
