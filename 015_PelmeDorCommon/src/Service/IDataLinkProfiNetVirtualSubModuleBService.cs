/*
 * Declares a void module deletion that takes a single JSON token argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVirtualSubModuleBService
    {
        void DeleteModule(JToken param);
    }
}
