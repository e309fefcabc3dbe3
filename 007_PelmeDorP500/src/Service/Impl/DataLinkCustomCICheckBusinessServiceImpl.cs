/*
 * Business-service wrapper for the CI duplicate check. CheckRepeat forwards its string to the
 * DataLinkCustomCICheckService resource and returns that service's boolean unchanged. The
 * CIService field is used without a null check, so it must be assigned before the first call.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl
{

    [AppService(Name = "DataLinkCustomCICheckBusinessService", Type = typeof(IDataLinkCustomCICheckBusinessService))]
    public class DataLinkCustomCICheckBusinessServiceImpl : IDataLinkCustomCICheckBusinessService
    {

        #region -------------------- 源 -------------------- 

        #region - CIService -
        [AppResource("DataLinkCustomCICheckService")]
        public IDataLinkCustomCICheckService CIService;
        #endregion

        #endregion



        #region -------------------- 方法 --------------------
        public bool CheckRepeat(string param)
        {
            return CIService.CheckRepeat(param);
        }
        #endregion

    }

}
