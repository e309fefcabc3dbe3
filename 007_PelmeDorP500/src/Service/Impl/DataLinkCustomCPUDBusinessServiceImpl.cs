/*
 * Business-service wrapper for adding a custom CPU by name. Unlike the CI and LOC versions,
 * AddCustomCPUByName takes a plain string and passes it unchanged to the DataLinkCustomCPUDService
 * resource, returning that service's string result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.P500.Service.Impl
{

    [AppService(Name = "DataLinkCustomCPUDBusinessService", Type = typeof(IDataLinkCustomCPUDBusinessService))]
    public class DataLinkCustomCPUDBusinessServiceImpl : IDataLinkCustomCPUDBusinessService
    {

        #region -------------------- 源 -------------------- 

        #region - CPUService -
        [AppResource("DataLinkCustomCPUDService")]
        public IDataLinkCustomCPUDService CPUService;
        #endregion

        #endregion



        #region -------------------- 方法 -------------------- 
        public string AddCustomCPUByName(string param)
        {
            return CPUService.AddCustomCPUByName(param);
        }
        #endregion

    }

}
