/*
 * Exposes AnalyseAddVariable under the "/Actuator/ModBus" controller route. It passes the incoming
 * JSON array of variables to the actuator service injected under the name
 * "AnalyseAddModBusVariableActuator", which is the name AnalyseAddModBusVariableActuatorImpl
 * registers itself with. The controller keeps no state and does no checking of its own, so the
 * request shape and the reply come entirely from that service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 响应ModBus变量异常变量的执行器控制器
    /// </summary>
    [AppController("/Actuator/ModBus")]
    public class AnalyseAddModBusVariableActuateController
    {
        #region Resource

        /// <summary>
        /// 变量管理服务
        /// </summary>
        [AppResource("AnalyseAddModBusVariableActuator")]
        public IAnalyseAddModBusVariableActuator VariableService;

        #endregion

        #region URI

        /// <summary>
        /// 分析将要添加的变量
        /// </summary>
        /// <param name="param">
        /// "[
        ///     {
        ///         "GlobalVariableName":"ccc",
        ///         "DataType":"Int",
        ///         "AddrOffset":539406
        ///     },
        ///     {
        ///         "GlobalVariableName":"aaaa",
        ///         "DataType":"Boo",
        ///         "AddrOffset":539405,
        ///     }
        /// ]"
        /// </param>
        /// <returns>
        /// "{
        ///     "AddVariableJArray":
        ///     [
        ///         {
        ///         "GlobalVariableName":"aaaa",
        ///         "DataType":"Boo",
        ///         "AddrOffset":539405,
        ///         "PropertyId":"BBC47CB3-112A-42A2-A848-8523F5E158CB"
        ///         },
        ///         ······
        ///         {
        ///         }
        ///     ],
        ///     "ModifyVariableJArray":
        ///     [
        ///         {
        ///         "GlobalVariableName":"ccc",
        ///         "DataType":"Int",
        ///         "AddrOffset":539406,
        ///         "PropertyId":"BB647CB3-2AAA-42A2-A848-8523F5E158CV"
        ///         },
        ///         ······
        ///         {
        ///         }
        ///     ]
        /// }"
        /// </returns>
        [AppUri("AnalyseAddVariable")]
        public JToken AnalyseAddVariable([AppParameter] JToken param)
        {
            // The service result is passed through as it is. The implementation returns null when
            // its task gives no lock or when the business module request fails, so callers must
            // handle a null reply.
            return VariableService.AnalyseAddVariable(param);
        }

        #endregion //URI
    }
}
