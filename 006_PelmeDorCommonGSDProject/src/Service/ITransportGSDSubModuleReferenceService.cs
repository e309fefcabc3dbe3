/*
 * Declares listing submodule references as a JArray from one string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDSubModuleReferenceService
    {
        JArray GetReferenceList(string param);
    }
}
