/*
 * Declares listing module references as a JArray from one string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDModuleReferenceService
    {
        JArray GetReferenceList(string param);
    }
}
