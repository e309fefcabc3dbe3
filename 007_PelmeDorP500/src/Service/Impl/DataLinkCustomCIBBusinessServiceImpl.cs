/*
 * Business-service wrapper for deleting a custom CI. DeleteCI forwards its string argument
 * untouched to the DataLinkCustomCIBService resource and returns nothing, so any exception that
 * service throws reaches the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.P500.Service.Impl
{

    [AppService(Name = "DataLinkCustomCIBBusinessService", Type = typeof(IDataLinkCustomCIBBusinessService))]
    public class DataLinkCustomCIBBusinessServiceImpl : IDataLinkCustomCIBBusinessService
    {

        #region -------------------- 源 -------------------- 

        #region - CIService -
        [AppResource("DataLinkCustomCIBService")]
        public IDataLinkCustomCIBService CIService;
        #endregion

        #endregion



        #region -------------------- 方法 -------------------- 
        public void DeleteCI(string param)
        {
            CIService.DeleteCI(param);
        }
        #endregion

    }

}
