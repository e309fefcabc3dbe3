/*
 * Exposes a lookup of a system variable by name, returning whatever the underlying service
 * returns, unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationSystemVariableBBusinessService", Type = typeof(IPresentationSystemVariableBBusinessService))]
    public class PresentationSystemVariableBBusinessServiceImpl : IPresentationSystemVariableBBusinessService
    {
        /// <summary>
        /// VariableService is never assigned in this class and must be set before use.
        /// </summary>
        [AppResource("PresentationSystemVariableBService")]
        public IPresentationSystemVariableBService VariableService;

        public JToken GetVariableByName(JToken param)
        {
            return VariableService.GetVariableByName(param);
        }
    }
}
