/*
 * Declares updating a ModBus slave device's variable list passed as one JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// ModBus从站设备变量业务服务。
    /// </summary>
    public interface IModBusSlaveVariableBusinessService
    {
        void UpdateVariableList(JToken param);
    }
}
