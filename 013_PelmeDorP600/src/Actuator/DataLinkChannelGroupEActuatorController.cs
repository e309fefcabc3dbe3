/*
 * Exposes adding a channel group by name under /Actuator/Channel, passing the JSON parameter
 * unchanged and returning the actuator's string result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Actuator
{
    [AppController("/Actuator/Channel")]
    public class DataLinkChannelGroupEActuatorController
    {
        /// <summary>
        /// Bound by the service name that DataLinkChannelGroupEActuatorImpl registers.
        /// </summary>
        [AppResource("DataLinkChannelGroupEActuator")]
        public IDataLinkChannelGroupEActuator GroupService;

        [AppUri("AddGroupByName")]
        public string AddGroupByName([AppParameter] JToken param)
        {
            return GroupService.AddGroupByName(param);
        }
    }
}
