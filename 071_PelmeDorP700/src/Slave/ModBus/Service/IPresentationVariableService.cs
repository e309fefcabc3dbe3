/*
 * Declares updating a ModBus slave variable list passed as one JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Slave.ModBus.Service
{
    /// <summary>
    /// ModBus从站设备变量业务服务。
    /// </summary>
    public interface IPresentationVariableService
    {
        void UpdateVariableList(JToken param);
    }
}
