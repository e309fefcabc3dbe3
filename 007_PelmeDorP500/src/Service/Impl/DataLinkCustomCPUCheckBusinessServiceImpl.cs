/*
 * Business-service wrapper for the CPU duplicate check. CheckRepeat passes its string to the
 * DataLinkCustomCPUCheckService resource and returns that service's boolean as is. The CPUService
 * field is used without a null check, so it must be assigned first.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl
{

    [AppService(Name = "DataLinkCustomCPUCheckBusinessService", Type = typeof(IDataLinkCustomCPUCheckBusinessService))]
    public class DataLinkCustomCPUCheckBusinessServiceImpl : IDataLinkCustomCPUCheckBusinessService
    {

        #region -------------------- 源 -------------------- 

        #region - CPUService -
        [AppResource("DataLinkCustomCPUCheckService")]
        public IDataLinkCustomCPUCheckService CPUService;
        #endregion

        #endregion



        #region -------------------- 方法 -------------------- 
        public bool CheckRepeat(string param)
        {
            return CPUService.CheckRepeat(param);
        }
        #endregion

    }

}
