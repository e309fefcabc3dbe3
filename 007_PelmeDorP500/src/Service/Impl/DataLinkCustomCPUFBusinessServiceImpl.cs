/*
 * Business-service wrapper that adds custom CPU I/O by name. AddCustomCPUIOByName forwards its
 * JToken unchanged to the DataLinkCustomCPUFService resource and returns and catches nothing, so
 * errors from that service reach the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl
{

    [AppService(Name = "DataLinkCustomCPUFBusinessService", Type = typeof(IDataLinkCustomCPUFBusinessService))]
    public class DataLinkCustomCPUFBusinessServiceImpl : IDataLinkCustomCPUFBusinessService
    {

        #region -------------------- 源 -------------------- 

        #region - CPUService -
        [AppResource("DataLinkCustomCPUFService")]
        public IDataLinkCustomCPUFService CPUService;
        #endregion

        #endregion



        #region -------------------- 方法 -------------------- 
        public void AddCustomCPUIOByName(JToken param)
        {
            CPUService.AddCustomCPUIOByName(param);
        }
        #endregion

    }

}
