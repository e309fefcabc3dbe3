/*
 * Exposes create, delete and read calls for stored MQTT entries under the /MQTT route, and each
 * passes its parameter straight to the MQTTService resource. AddMQTT returns the new ID, which is
 * the key the delete and GetMQTT calls expect. The get calls return null when nothing matches.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    ///     MQTT数据访问控制器
    /// </summary>
    [AppController("/MQTT")]
    public class MQTTController
    {
        /// <summary>
        ///     MQTT信息管理服务
        /// </summary>
        [AppResource("MQTTService")]
        public IMQTTService MQTTService;


        /// <summary>
        ///     添加MQTT
        /// </summary>
        /// <param name="param">
        ///     MQTT属性:
        ///     {
        ///     "Name":"xxxxx",
        ///     }
        /// </param>
        /// <returns>MQTT ID标识</returns>
        [AppUri("AddMQTT")]
        public string AddMQTT([AppParameter] JToken param)
        {
            return MQTTService.AddMQTT(param);
        }

        /// <summary>
        ///     删除MQTT
        /// </summary>
        /// <param name="param">MQTT ID标识</param>
        [AppUri("DeleteMQTT")]
        public void DeleteMQTT([AppParameter] string param)
        {
            MQTTService.DeleteMQTT(param);
        }

        /// <summary>
        ///     获取某个MQTT属性对象
        /// </summary>
        /// <param name="param">MQTT ID标识</param>
        /// <returns>Json对象</returns>
        [AppUri("GetMQTT")]
        public JToken GetMQTT([AppParameter] string param)
        {
            return MQTTService.GetMQTT(param);
        }

        /// <summary>
        /// Looks an entry up by its parent ID rather than its own ID. The result is a single JSON
        /// object or null, not a list.
        /// </summary>
        [AppUri("GetMQTTByParentId")]
        public JToken GetMQTTByParentId([AppParameter] string param)
        {
            return MQTTService.GetMQTTByParentId(param);
        }
    }
}
