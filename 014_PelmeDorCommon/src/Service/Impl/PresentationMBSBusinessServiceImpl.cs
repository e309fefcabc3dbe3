/*
 * Exposes MBS updates from the presentation side as an app service by passing the JSON token to
 * the PresentationMBSService resource.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationMBSBusinessService", Type = typeof(IPresentationMBSBusinessService))]
    public class PresentationMBSBusinessServiceImpl : IPresentationMBSBusinessService
    {
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Not assigned in this class; if it is still null when UpdateMBS runs, the call throws.
        /// </summary>
        [AppResource("PresentationMBSService")]
        public IPresentationMBSService MBSService;

        public void UpdateMBS(JToken param)
        {
            MBSService.UpdateMBS(param);
        }
    }
}
