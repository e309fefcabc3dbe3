/*
 * Exposes a single update endpoint under /Business/Observer/PLC that passes the request body
 * unchanged to the observer variable service in its one field. This class never assigns that
 * field, so it must be set before any call.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/Observer/PLC")]
    public class PLCVariableObserverBusinessController
    {

        #region 定义

        [AppResource("PLCVariableObserverBusinessService")]
        public IPLCVariableObserverBusinessService VariableService;

        #endregion

        #region 变量
        /// <summary>
        ///  更新
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter] JToken param)
        {
            VariableService.UpdateVariable(param);
        }

        #endregion
    }

}
