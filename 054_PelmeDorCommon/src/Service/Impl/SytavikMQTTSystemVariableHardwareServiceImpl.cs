/*
 * Collects the variables of every system topic in the Sytavik MQTT template. It fetches the
 * template from the hardware module once per call and flattens each topic's VariableList into one
 * new array.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// The Sytavik MQTT system variables the hardware offers: those of every system topic of the Sytavik
    /// MQTT template (type 4) that the hardware module reads from Hardware\MQTT.
    /// </summary>
    [AppService(Name = "SytavikMQTTSystemVariableHardwareService", Type = typeof(ISytavikMQTTSystemVariableHardwareService))]
    public class SytavikMQTTSystemVariableHardwareServiceImpl : ISytavikMQTTSystemVariableHardwareService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected by the framework; GetVariableList uses it without a null check.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        public JArray GetVariableList()
        {
            log.Debug("调用硬件配置模块获取MQTT模板");
            JToken templateJToken = null;
            // templateJToken is read right after Request() returns. If the request fails, or the
            // result is not a JToken, it stays null and the method returns an empty array.
            ServerClient.CreateRequest("/Hardware/MQTT/GetMQTTByType", MQTTTypeEnum.Sytavik)
                .Success(templateObject => templateJToken = templateObject as JToken)
                .Error(ex => log.Error(ex, "硬件配置模块未能成功获取MQTT模板"))
                .Request();

            JArray variableJArray = new JArray();
            // A template with no SystemTopicList array, or a topic with no VariableList array,
            // adds nothing and produces no error.
            if (templateJToken?["SystemTopicList"] is JArray topicJArray)
            {
                foreach (JToken topicJToken in topicJArray)
                {
                    if (topicJToken["VariableList"] is JArray topicVariableJArray)
                    {
                        // Each variable is deep-cloned, so the returned array holds its own copies
                        // detached from the template's tree.
                        foreach (JToken variableJToken in topicVariableJArray) variableJArray.Add(variableJToken.DeepClone());
                    }
                }
            }
            return variableJArray;
        }
    }
}
