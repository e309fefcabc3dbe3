/*
 * Refreshes LOC entries: a list from parameters, or one entry with its JSON.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkLOCRefreshService
    {
        void UpdateLOCList(JToken param);
        void UpdateLOC(JToken updateLOCParam, JToken locJToken);
    }
}
