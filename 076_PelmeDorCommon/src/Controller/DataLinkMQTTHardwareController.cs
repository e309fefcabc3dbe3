/*
 * Exposes hardware lookups under /Hardware/MQTT by forwarding to the DataLinkMQTTHardwareService
 * resource. The list call returns the names of the XML hardware files, or null when there are
 * none. The type call returns the parsed type number, or -1 when it cannot be read.
 */
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    ///     MQTT硬件信息访问控制器
    /// </summary>
    [AppController("/Hardware/MQTT")]
    public class DataLinkMQTTHardwareController
    {
        /// <summary>
        ///     MQTT硬件服务对象
        /// </summary>
        [AppResource("DataLinkMQTTHardwareService")]
        public IDataLinkMQTTHardwareService MQTTService;

        /// <summary>
        ///     获取所有MQTT名称列表
        /// </summary>
        [AppUri("GetMQTTList")]
        public JArray GetMQTTList()
        {
            return MQTTService.GetMQTTList();
        }
        /// <summary>
        /// 根据MQTT的名称获取MQTT类型
        /// </summary>
        [AppUri("GetMQTTType")]
        public int GetMQTTType([AppParameter]string param)
        {
            return MQTTService.GetMQTTType(param);
        }
    }
}
