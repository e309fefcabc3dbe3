/*
 * Declares a void position allocation whose signature matches the C helper contract.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVirtualSubModulePositionDHelper
    {
        void AllocPosition(JToken param);
    }
}
