/*
 * Contract mapping a string argument to a position JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ISlaveDevicePositionService
    {
        JArray GetPositionList(string param);
    }
}
