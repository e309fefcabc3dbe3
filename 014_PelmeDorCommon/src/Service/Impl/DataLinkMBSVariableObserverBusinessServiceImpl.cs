/*
 * Passes an MBS variable update straight to the service registered under the name
 * "DataLinkMBSVariableObserverService", adding no checks or logging of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSVariableObserverBusinessService", Type = typeof(IDataLinkMBSVariableObserverBusinessService))]
    public class DataLinkMBSVariableObserverBusinessServiceImpl : IDataLinkMBSVariableObserverBusinessService
    {
        [AppResource("DataLinkMBSVariableObserverService")]
        public IDataLinkMBSVariableObserverService VariableService;

        /// <summary>
        /// 修改MBS变量
        /// </summary>
        /// <param name="param">MBS变量</param>
        public void UpdateVariable(JToken param)
        {
            // The param token is passed on unchanged, and nothing here catches what the call
            // throws.
            VariableService.UpdateVariable(param);
        }
    }
}
