/*
 * Maps the Shutdown URI under the /Actuator/DHCP controller path to the ShutdownDHCPActuator
 * service, forwarding a plain string parameter rather than a JSON token.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;


namespace ValriNia.Instance.Actuator.Controller
{
    /// <summary>
    /// 关闭DHCP控制器
    /// </summary>
    [AppController("/Actuator/DHCP")]
    public class ShutdownDHCPActuateController
    {

        /// <summary>
        /// 关闭Dhcp服务实例
        /// </summary>
        [AppResource("ShutdownDHCPActuator")]
        public IShutdownDHCPActuator DHCPActuator;

        /// <summary>
        /// 关闭Dhcp服务
        /// </summary>
        /// <param name="param"></param>
        [AppUri("Shutdown")]
        public void Shutdown([AppParameter] string param)
        {
            // ShutdownDHCPActuatorImpl sends this string unchanged as the payload of its
            // /DHCP/CloseDHCPServer request. Nothing is returned, so the caller gets no result.
            DHCPActuator.Shutdown(param);
        }
    }
}
