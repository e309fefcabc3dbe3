/*
 * Exposes the LOC duplicate check as a business service. CheckRepeat passes its string unchanged
 * to the CustomLOCCheckService resource and returns that service's answer as is, adding no checks
 * of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl
{

    [AppService(Name = "CustomLOCCheckBusinessService", Type = typeof(ICustomLOCCheckBusinessService))]
    public class CustomLOCCheckBusinessServiceImpl : ICustomLOCCheckBusinessService
    {

        #region -------------------- 源 -------------------- 

        #region - LOCService -
        [AppResource("CustomLOCCheckService")]
        public ICustomLOCCheckService LOCService;
        #endregion

        #endregion



        #region -------------------- 方法 -------------------- 
        public bool CheckRepeat(string param)
        {
            return LOCService.CheckRepeat(param);
        }
        #endregion

    }

}
