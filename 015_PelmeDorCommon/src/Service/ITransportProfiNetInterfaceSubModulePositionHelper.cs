/*
 * Maps a JToken describing a data id to a position JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetInterfaceSubModulePositionHelper
    {
        JToken GetPositionByDataId(JToken param);
    }
}
