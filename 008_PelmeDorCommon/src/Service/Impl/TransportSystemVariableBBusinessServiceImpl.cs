/*
 * Exposes the OPC flag update by handing the parameters directly to the transport service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportSystemVariableBBusinessService", Type = typeof(ITransportSystemVariableBBusinessService))]
    public class TransportSystemVariableBBusinessServiceImpl : ITransportSystemVariableBBusinessService
    {
        /// <summary>
        /// VariableService must be set before UpdateOPC is called.
        /// </summary>
        [AppResource("TransportSystemVariableBService")]
        public ITransportSystemVariableBService VariableService;

        public void UpdateOPC(JToken param)
        {
            VariableService.UpdateOPC(param);
        }
    }
}
