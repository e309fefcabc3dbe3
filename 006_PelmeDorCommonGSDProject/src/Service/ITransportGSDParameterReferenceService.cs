/*
 * Declares listing parameter references as a JArray from one string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDParameterReferenceService
    {
        JArray GetReferenceList(string param);
    }
}
