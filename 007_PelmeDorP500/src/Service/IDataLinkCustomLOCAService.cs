/*
 * Declares one method, AddLOC, taking a JSON token and returning nothing.
 */
using Newtonsoft.Json.Linq;
using TorvoLin.Service;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkCustomLOCAService
    {
        void AddLOC(JToken param);
    }
}
