/*
 * Business contract with one void AddCPUIOByName taking a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkCPUDBusinessService
    {
        void AddCPUIOByName(JToken param);
    }
}
