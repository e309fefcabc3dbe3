/*
 * Exposes variable updates as an app service, forwarding a single JSON token or a JArray of them
 * to the TransportMBSVariableService resource.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportMBSVariableBusinessService", Type = typeof(ITransportMBSVariableBusinessService))]
    public class TransportMBSVariableBusinessServiceImpl : ITransportMBSVariableBusinessService
    {
        /// <summary>
        /// Not assigned in this class; both methods dereference it, so it must be set before either
        /// is called.
        /// </summary>
        [AppResource("TransportMBSVariableService")]
        public ITransportMBSVariableService VariableService;
        //变数修改
        public void UpdateVariable(JToken param)
        {
            VariableService.UpdateVariable(param);
        }
        /// <summary>
        /// Forwards the whole array in one call rather than looping over UpdateVariable here.
        /// </summary>
        public void UpdateVariableList(JArray param)
        {
            VariableService.UpdateVariableList(param);
        }
    }
}
