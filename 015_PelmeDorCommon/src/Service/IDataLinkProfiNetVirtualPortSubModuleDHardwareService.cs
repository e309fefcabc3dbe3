/*
 * Declares a module list lookup: a string goes in and a JSON array comes back.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVirtualPortSubModuleDHardwareService
    {
        JArray GetModuleList(string param);
    }
}
