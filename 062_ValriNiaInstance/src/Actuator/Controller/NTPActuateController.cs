/*
 * Exposes the SynchronizationTime URI under /Actuator and hands its JSON parameter to the injected
 * NTPActuator resource, whose Startup runs the time synchronization.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using TorvoLin;


namespace ValriNia.Instance.Actuator.Controller
{
    /// <summary>
    /// 系统校时控制器
    /// </summary>
    [AppController("/Actuator")]
    public class NTPActuateController
    {
        /// <summary>
        /// NTP实例
        /// </summary>
        [AppResource("NTPActuator")]
        public INTPActuator NTPService;


        /// <summary>
        /// 系统校时
        /// </summary>
        /// <param name="param"></param>
        [AppUri("SynchronizationTime")]
        public void SynchronizationTime([AppParameter] JToken param)
        {
            // The controller method and the actuator method differ only in name. NTPActuatorImpl
            // later passes this same token to its NTP manager.
            NTPService.Startup(param);
        }
    }
}
