/*
 * Copies the DataId and Name fields out of a JSON group record and hands them to the observer
 * group mapper in one call. The description is never read or passed on, so this path can only
 * rename the group.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.CALVOMEX.Dao;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    [AppService(Name = "GlobalGroupObserverService", Type = typeof(IGlobalGroupObserverService))]
    public class GlobalGroupObserverServiceImpl: IGlobalGroupObserverService
    {
        [AppResource("GlobalGroupObserverMapper")]
        public IGlobalGroupObserverMapper GroupMapper;

        public void UpdateGroup(JToken param)
        {
            string dataId = param.Value<string>("DataId");
            string name = param.Value<string>("Name");
            // The mapper's int result is discarded.
            GroupMapper.UpdateGroup(dataId, name);
        }
    }
}
