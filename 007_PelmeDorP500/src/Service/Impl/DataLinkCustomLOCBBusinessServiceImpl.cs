/*
 * Business-service wrapper for deleting a custom LOC. DeleteLOC hands its string to the
 * DataLinkCustomLOCBService resource unchanged and returns nothing, so any exception that service
 * throws reaches the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.P500.Service.Impl
{

    [AppService(Name = "DataLinkCustomLOCBBusinessService", Type = typeof(IDataLinkCustomLOCBBusinessService))]
    public class DataLinkCustomLOCBBusinessServiceImpl : IDataLinkCustomLOCBBusinessService
    {

        #region -------------------- 源 -------------------- 

        #region - LOCService -
        [AppResource("DataLinkCustomLOCBService")]
        public IDataLinkCustomLOCBService LOCService;
        #endregion

        #endregion



        #region -------------------- 方法 -------------------- 
        public void DeleteLOC(string param)
        {
            LOCService.DeleteLOC(param);
        }
        #endregion

    }

}
