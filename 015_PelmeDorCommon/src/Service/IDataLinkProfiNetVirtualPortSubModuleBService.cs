/*
 * Declares a void module deletion driven by a single JSON token argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVirtualPortSubModuleBService
    {
        void DeleteModule(JToken param);
    }
}
