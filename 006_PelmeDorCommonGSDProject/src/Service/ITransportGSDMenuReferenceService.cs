/*
 * Declares listing menu references as a JArray from one string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDMenuReferenceService
    {
        JArray GetReferenceList(string param);
    }
}
