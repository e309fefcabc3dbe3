/*
 * Business-service wrapper for deleting a custom CPU. DeleteCPU passes its string straight to the
 * DataLinkCustomCPUBService resource, returns nothing and catches nothing, so that service's
 * exceptions reach the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.P500.Service.Impl
{

    [AppService(Name = "DataLinkCustomCPUBBusinessService", Type = typeof(IDataLinkCustomCPUBBusinessService))]
    public class DataLinkCustomCPUBBusinessServiceImpl : IDataLinkCustomCPUBBusinessService
    {

        #region -------------------- 源 -------------------- 

        #region - CPUService -
        [AppResource("DataLinkCustomCPUBService")]
        public IDataLinkCustomCPUBService CPUService;
        #endregion

        #endregion



        #region -------------------- 方法 -------------------- 
        public void DeleteCPU(string param)
        {
            CPUService.DeleteCPU(param);
        }
        #endregion

    }

}
