/*
 * Declares actuator contracts only, with no behaviour: DHCP startup and shutdown take a string
 * parameter, while INTPActuator startup and the differential DHCP update take a JSON token.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ValriNia.Instance.Actuator
{
    public interface INTPActuator
    {
        /// <summary>
        /// Unlike the DHCP startup, the parameter arrives as parsed JSON rather than as a string.
        /// </summary>
        void Startup(JToken param);
    }
}
namespace ValriNia.Instance.Actuator
{
    public interface IStartupDHCPActuator
    {
        /// <summary>
        /// 起動
        /// </summary>
        void Startup(string param);
    }
}
namespace ValriNia.Instance.Actuator
{
    public interface IShutdownDHCPActuator
    {
        /// <summary>
        /// 終了
        /// </summary>
        void Shutdown(string param);
    }
}
namespace ValriNia.Instance.Actuator
{
    public interface IUpdateDHCPActuator
    {
        /// <summary>
        /// DHCPデータの差分更新
        /// </summary>
        void UpdateDHCP(JToken param);
    }
}
