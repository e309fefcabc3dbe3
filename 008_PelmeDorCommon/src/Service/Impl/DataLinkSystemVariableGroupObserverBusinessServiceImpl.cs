/*
 * Exposes the group update operation by handing each call straight to the group observer service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkSystemVariableGroupObserverBusinessService", Type = typeof(IDataLinkSystemVariableGroupObserverBusinessService))]
    public class DataLinkSystemVariableGroupObserverBusinessServiceImpl : IDataLinkSystemVariableGroupObserverBusinessService
    {
        /// <summary>
        /// GroupService is never assigned here and must be set before UpdateGroup is called.
        /// </summary>
        [AppResource("DataLinkSystemVariableGroupObserverService")]
        public IDataLinkSystemVariableGroupObserverService GroupService;

        public void UpdateGroup(JToken param)
        {
            GroupService.UpdateGroup(param);
        }
    }
}
