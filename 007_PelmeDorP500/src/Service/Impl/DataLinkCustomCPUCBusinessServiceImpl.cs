/*
 * Business-service wrapper for adding a custom CPU. AddCPU forwards the JToken unchanged to the
 * DataLinkCustomCPUCService resource, with no validation, no result and no exception handling of
 * its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl
{

    [AppService(Name = "DataLinkCustomCPUCBusinessService", Type = typeof(IDataLinkCustomCPUCBusinessService))]
    public class DataLinkCustomCPUCBusinessServiceImpl : IDataLinkCustomCPUCBusinessService
    {

        #region -------------------- 源 -------------------- 

        #region - CPUService -
        [AppResource("DataLinkCustomCPUCService")]
        public IDataLinkCustomCPUCService CPUService;
        #endregion

        #endregion



        #region -------------------- 方法 -------------------- 
        public void AddCPU(JToken param)
        {
            CPUService.AddCPU(param);
        }
        #endregion

    }

}
