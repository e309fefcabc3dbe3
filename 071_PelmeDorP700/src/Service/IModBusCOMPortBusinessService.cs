/*
 * Declares updating one ModBus COM port passed as a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// ModBus的COM（串口）业务服务。
    /// </summary>
    public interface IModBusCOMPortBusinessService
    {
        void UpdateCOM(JToken param);
    }
}
