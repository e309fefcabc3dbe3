/*
 * Business-service wrapper for updating a custom CI. UpdateCI passes the JToken unchanged to the
 * TransportCustomCIService resource and adds no validation or error handling, so that service's
 * exceptions reach the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl
{

    [AppService(Name = "TransportCustomCIBusinessService", Type = typeof(ITransportCustomCIBusinessService))]
    public class TransportCustomCIBusinessServiceImpl : ITransportCustomCIBusinessService
    {

        #region -------------------- 源 -------------------- 

        #region - CIService -
        [AppResource("TransportCustomCIService")]
        public ITransportCustomCIService CIService;
        #endregion

        #endregion



        #region -------------------- 方法 -------------------- 
        public void UpdateCI(JToken param)
        {
            CIService.UpdateCI(param);
        }
        #endregion

    }

}
