/*
 * Declares a module list lookup that takes a JSON token, where the sibling contracts take a
 * string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVirtualSubModuleDHardwareService
    {
        JArray GetModuleList(JToken param);
    }
}
