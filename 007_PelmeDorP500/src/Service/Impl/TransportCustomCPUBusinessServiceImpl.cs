/*
 * Business-service wrapper for updating a custom CPU. UpdateCPU passes the JToken unchanged to the
 * TransportCustomCPUService resource and adds no validation or error handling, so that service's
 * exceptions reach the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl
{

    [AppService(Name = "TransportCustomCPUBusinessService", Type = typeof(ITransportCustomCPUBusinessService))]
    public class TransportCustomCPUBusinessServiceImpl : ITransportCustomCPUBusinessService
    {

        #region -------------------- 源 -------------------- 

        #region - CPUService -
        [AppResource("TransportCustomCPUService")]
        public ITransportCustomCPUService CPUService;
        #endregion

        #endregion



        #region -------------------- 方法 -------------------- 
        public void UpdateCPU(JToken param)
        {
            CPUService.UpdateCPU(param);
        }
        #endregion

    }

}
