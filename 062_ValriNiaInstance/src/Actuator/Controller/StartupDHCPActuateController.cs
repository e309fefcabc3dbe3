/*
 * Maps the Startup URI under /Actuator/DHCP to the StartupDHCPActuator service, the counterpart of
 * the shutdown controller with the same string parameter.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;


namespace ValriNia.Instance.Actuator.Controller
{
    /// <summary>
    /// 开启DHCP控制器
    /// </summary>
    [AppController("/Actuator/DHCP")]
    public class StartupDHCPActuateController
    {

        /// <summary>
        /// 开启Dhcp服务实例
        /// </summary>
        [AppResource("StartupDHCPActuator")]
        public IStartupDHCPActuator DHCPActuator;

        /// <summary>
        /// 开启Dhcp服务
        /// </summary>
        /// <param name="param"></param>
        [AppUri("Startup")]
        public void Startup([AppParameter] string param)
        {
            // StartupDHCPActuatorImpl forwards this string as the /DHCP/OpenDHCPServer payload.
            // The void return means the caller gets no result of the open request.
            DHCPActuator.Startup(param);
        }
    }
}
