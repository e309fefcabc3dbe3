/*
 * Declares a position lookup by name; both the query and the result are JSON tokens.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVirtualSubModulePositionAHelper
    {
        JToken GetPositionByName(JToken param);
    }
}
