/*
 * Exposes a single read, the free variable count, under /Business/MQTT/Default by forwarding the
 * id string to the presentation business service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// This class shares its prefix with two other business controllers; GetFreeVariableCount is
    /// the only URI it adds.
    /// </summary>
    [AppControllerAttribute("/Business/MQTT/Default")]
    public class PresentationDefaultMQTTVariableBusinessController
    {
        /// <summary>
        /// 表示默认MQTT发布/订阅变量管理业务服务接口
        /// </summary>
        [AppResource("PresentationDefaultMQTTVariableBusinessService")]
        public IPresentationDefaultMQTTVariableBusinessService VariableService;

        /// <summary>
        /// 获取空闲默认MQTT发布/订阅变量数量
        /// </summary>
        /// <param name="param">默认MQTT发布/订阅变量ID字符串</param>
        /// <returns>空闲默认MQTT发布/订阅变量数量</returns>
        [AppUri("GetFreeVariableCount")]
        public int GetFreeVariableCount([AppParameter] string param)
        {
            return VariableService.GetFreeVariableCount(param);
        }
    }
}
