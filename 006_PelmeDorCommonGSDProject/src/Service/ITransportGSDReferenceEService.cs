/*
 * Declares listing references as a JArray from one string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDReferenceEService
    {
        JArray GetReferenceList(string param);
    }
}
