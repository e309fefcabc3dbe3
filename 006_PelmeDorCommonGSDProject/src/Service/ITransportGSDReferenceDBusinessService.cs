/*
 * Declares listing references as a JArray for a data argument given as a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDReferenceDBusinessService
    {
        JArray GetReferenceListByDataId(string param);
    }
}
