/*
 * Another DeleteLOC contract that takes a JSON token and has no result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkLOCCService
    {
        void DeleteLOC(JToken param);
    }
}
