/*
 * Business-service wrapper for adding a custom LOC. AddLOC forwards the JToken it receives,
 * unchanged and unchecked, to the DataLinkCustomLOCCService resource, and there is no return
 * value.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl
{

    [AppService(Name = "DataLinkCustomLOCCBusinessService", Type = typeof(IDataLinkCustomLOCCBusinessService))]
    public class DataLinkCustomLOCCBusinessServiceImpl : IDataLinkCustomLOCCBusinessService
    {

        #region -------------------- 源 -------------------- 

        #region - LOCService -
        [AppResource("DataLinkCustomLOCCService")]
        public IDataLinkCustomLOCCService LOCService;
        #endregion

        #endregion



        #region -------------------- 方法 -------------------- 
        public void AddLOC(JToken param)
        {
            LOCService.AddLOC(param);
        }
        #endregion

    }

}
