/*
 * Declares listing port submodules by reference as a JArray from a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDPortSubModuleDService
    {
        JArray GetModuleListByReference(string param);
    }
}
