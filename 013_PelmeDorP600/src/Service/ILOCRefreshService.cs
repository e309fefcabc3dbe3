/*
 * Contract with two void methods, each taking a single JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface ILOCRefreshService
    {
        void UpdateLOC(JToken param);

        void UpdateLOCByParentId(JToken param);
    }
}
