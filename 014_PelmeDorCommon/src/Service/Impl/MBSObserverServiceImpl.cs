/*
 * Renames an MBS record. UpdateMBS reads MBSId and Name from the JSON argument and passes both
 * strings to the injected mapper; a missing property reaches the mapper as null.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MBSObserverService", Type = typeof(IMBSObserverService))]
    public class MBSObserverServiceImpl : IMBSObserverService
    {
        [AppResource("MBSObserverMapper")]
        public IMBSObserverMapper MBSMapper;

        public void UpdateMBS(JToken param)
        {
            string id = param.Value<string>("MBSId");
            string name = param.Value<string>("Name");
            MBSMapper.UpdateMBS(id, name);
        }
    }
}
