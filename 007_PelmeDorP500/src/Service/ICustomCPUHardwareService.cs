/*
 * Declares the CPU list read and a single-CPU read keyed by string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICustomCPUHardwareService
    {
        JArray GetCPUList();
        JToken GetCPU(string param);
    }
}
