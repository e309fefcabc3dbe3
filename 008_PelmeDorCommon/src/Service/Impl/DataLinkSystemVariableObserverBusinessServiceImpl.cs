/*
 * Exposes the variable update operation by passing each call straight to the variable observer
 * service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkSystemVariableObserverBusinessService", Type = typeof(IDataLinkSystemVariableObserverBusinessService))]
    public class DataLinkSystemVariableObserverBusinessServiceImpl : IDataLinkSystemVariableObserverBusinessService
    {
        /// <summary>
        /// VariableService is never assigned here and must be set before UpdateVariable runs.
        /// </summary>
        [AppResource("DataLinkSystemVariableObserverService")]
        public IDataLinkSystemVariableObserverService VariableService;

        public void UpdateVariable(JToken param)
        {
            VariableService.UpdateVariable(param);
        }
    }
}
