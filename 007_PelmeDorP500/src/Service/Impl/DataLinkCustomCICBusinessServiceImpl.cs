/*
 * Business-service wrapper for adding a custom CI. AddCI hands the JToken it receives, unchanged
 * and unchecked, to the DataLinkCustomCICService resource; nothing is returned and nothing is
 * caught here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl
{

    [AppService(Name = "DataLinkCustomCICBusinessService", Type = typeof(IDataLinkCustomCICBusinessService))]
    public class DataLinkCustomCICBusinessServiceImpl : IDataLinkCustomCICBusinessService
    {

        #region -------------------- 源 -------------------- 

        #region - CIService -
        [AppResource("DataLinkCustomCICService")]
        public IDataLinkCustomCICService CIService;
        #endregion

        #endregion



        #region -------------------- 方法 -------------------- 
        public void AddCI(JToken param)
        {
            CIService.AddCI(param);
        }
        #endregion

    }

}
