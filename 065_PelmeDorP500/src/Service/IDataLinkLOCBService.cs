/*
 * DeleteLOC takes a JSON token and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkLOCBService
    {
        void DeleteLOC(JToken param);
    }
}
