/*
 * Declares the port operations: an add that returns a string; updates of the port and of its IP
 * address, each directly or by parent id; and deletion and fetching, each by string or by parent
 * id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSlaveETHPortService
    {
        string AddPort(JToken param);
        void UpdatePort(JToken param);
        void UpdatePortByParentId(JToken param);
        void UpdateIPAddress(JToken param);
        void UpdateIPAddressByParentId(JToken param);
        void DeletePort(string param);
        void DeletePortByParentId(string param);
        JToken GetPort(string param);
        JToken GetPortByParentId(string param);
    }
}
