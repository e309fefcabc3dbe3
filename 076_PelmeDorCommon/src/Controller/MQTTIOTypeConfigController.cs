/*
 * Serves the fixed list of MQTT IO types under /Config/MQTT from the MQTTIOTypeConfigService
 * resource. The list call returns copies of every entry. The lookup matches each entry's Value
 * string exactly, so "1" finds the second entry, and it returns null when nothing matches.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    ///     MQTT IOType配置控制器
    /// </summary>
    [AppController("/Config/MQTT")]
    public class MQTTIOTypeConfigController
    {
        /// <summary>
        ///     MQTT配置服务
        /// </summary>
        [AppResource("MQTTIOTypeConfigService")]
        public IMQTTIOTypeConfigService IOTypeService;

        /// <summary>
        ///     获取所有IOType列表
        /// </summary>
        [AppUri("GetIOTypeList")]
        public JArray GetIOTypeList()
        {
            return IOTypeService.GetIOTypeList();
        }

        /// <summary>
        ///     通过值获取IOType
        /// </summary>
        [AppUri("GetIOTypeByValue")]
        public JToken GetIOTypeByValue([AppParameter] string param)
        {
            return IOTypeService.GetIOTypeByValue(param);
        }
    }
}
