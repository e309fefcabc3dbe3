/*
 * Declares updating a ModBus PLC device's variable list passed as one JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// ModBus PLC设备变量业务服务。
    /// </summary>
    public interface IModBusPLCVariableBusinessService
    {
        void UpdateVariableList(JToken param);
    }
}
