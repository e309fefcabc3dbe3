/*
 * Declares the port operations: an add that returns a string; updates of the port, by parent id,
 * and of the IP address, each also by parent id; and deletion and lookup by parent id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetCPUETHPortService
    {
        string AddPort(JToken param);
        void UpdatePort(JToken param);
        void UpdatePortByParentId(JToken param);
        void DeletePortByParentId(string param);
        JToken GetPortByParentId(string param);
        void UpdateIPAddress(JToken param);
        void UpdateIPAddressByParentId(JToken param);
    }
}
