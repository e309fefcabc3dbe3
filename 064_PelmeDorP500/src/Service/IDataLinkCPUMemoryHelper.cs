/*
 * Helper contract mapping a string argument to a JToken through AllocMemory.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkCPUMemoryHelper
    {
        JToken AllocMemory(string param);
    }
}
