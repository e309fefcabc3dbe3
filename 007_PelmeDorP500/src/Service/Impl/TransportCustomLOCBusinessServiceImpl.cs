/*
 * Business-service wrapper for updating a custom LOC. UpdateLOC passes the JToken unchanged to the
 * TransportCustomLOCService resource and adds no validation or error handling, so that service's
 * exceptions reach the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl
{

    [AppService(Name = "TransportCustomLOCBusinessService", Type = typeof(ITransportCustomLOCBusinessService))]
    public class TransportCustomLOCBusinessServiceImpl : ITransportCustomLOCBusinessService
    {

        #region -------------------- 源 -------------------- 

        #region - LOCService -
        [AppResource("TransportCustomLOCService")]
        public ITransportCustomLOCService LOCService;
        #endregion

        #endregion



        #region -------------------- 方法 -------------------- 
        public void UpdateLOC(JToken param)
        {
            LOCService.UpdateLOC(param);
        }
        #endregion

    }

}
