/*
 * Declares one method, AddCustomCPUIOByName, taking a JSON token and returning nothing.
 */
using Newtonsoft.Json.Linq;
using TorvoLin.Service;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkCustomCPUFService
    {
        void AddCustomCPUIOByName(JToken param);
    }
}
