/*
 * Exposes UpdateDHCP directly under /Actuator, not under /Actuator/DHCP like the start and stop
 * controllers, and passes a JSON parameter to the UpdateDHCPActuator service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using TorvoLin;


namespace ValriNia.Instance.Actuator.Controller
{
    /// <summary>
    /// 更改DHCP控制器
    /// </summary>
    [AppController("/Actuator")]
    public class UpdateDHCPActuateController
    {

        /// <summary>
        /// 更改Dhcp服务实例
        /// </summary>
        [AppResource("UpdateDHCPActuator")]
        public IUpdateDHCPActuator DHCPActuator;

        /// <summary>
        /// 更改Dhcp服务
        /// </summary>
        /// <param name="param"></param>
        [AppUri("UpdateDHCP")]
        public void UpdateDHCP([AppParameter] JToken param)
        {
            // The token should carry NetworkCardId and Check. UpdateDHCPActuatorImpl compares
            // Check with the current DHCP state to decide whether to open DHCP, close it or leave
            // it as is.
            DHCPActuator.UpdateDHCP(param);
        }
    }
}
