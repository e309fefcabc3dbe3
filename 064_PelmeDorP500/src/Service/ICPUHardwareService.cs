/*
 * Contract returning all CPUs as a JArray, or one CPU by string key.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICPUHardwareService
    {
        JArray GetCPUList();
        JToken GetCPU(string param);
    }
}
