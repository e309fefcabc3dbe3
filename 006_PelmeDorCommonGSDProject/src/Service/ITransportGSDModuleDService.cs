/*
 * Declares listing modules by reference as a JArray from a string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDModuleDService
    {
        JArray GetModuleListByReference(string param);
    }
}
