/*
 * Exposes channel group deletion under /Actuator/Channel, forwarding the string parameter
 * unchanged to the injected actuator.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P600.Actuator
{
    [AppController("/Actuator/Channel")]
    public class DataLinkChannelGroupFActuatorController
    {
        /// <summary>
        /// Matches the service name that DataLinkChannelGroupFActuatorImpl registers.
        /// </summary>
        [AppResource("DataLinkChannelGroupFActuator")]
        public IDataLinkChannelGroupFActuator GroupService;

        [AppUri("DeleteGroup")]
        public void DeleteGroup([AppParameter] string param)
        {
            GroupService.DeleteGroup(param);
        }
    }
}
