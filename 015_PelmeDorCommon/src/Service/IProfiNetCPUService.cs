/*
 * Declares the CPU operations: an add that returns a string, an update by token, and deletion and
 * fetching by string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetCPUService
    {
        string AddCPU(JToken param);
        void UpdateCPU(JToken param);
        void DeleteCPU(string param);
        JToken GetCPU(string param);
    }
}
