/*
 * Exposes MBS observer updates as an app service by passing the JSON token straight to the
 * DataLinkMBSObserverService resource.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSObserverBusinessService", Type = typeof(IDataLinkMBSObserverBusinessService))]
    public class DataLinkMBSObserverBusinessServiceImpl : IDataLinkMBSObserverBusinessService
    {
        /// <summary>
        /// Not assigned in this class; if it is still null when UpdateMBS runs, the call throws.
        /// </summary>
        [AppResource("DataLinkMBSObserverService")]
        public IDataLinkMBSObserverService MBSService;

        public void UpdateMBS(JToken param)
        {
            MBSService.UpdateMBS(param);
        }
    }
}
