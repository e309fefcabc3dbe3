/*
 * Declares the CPU add call, taking a JSON token and returning nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkCustomCPUAService
    {
        void AddCPU(JToken param);
    }
}
