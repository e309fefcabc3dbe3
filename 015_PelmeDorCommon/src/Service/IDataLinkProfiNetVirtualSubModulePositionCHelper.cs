/*
 * Declares a void position allocation that takes a single JSON token argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVirtualSubModulePositionCHelper
    {
        void AllocPosition(JToken param);
    }
}
