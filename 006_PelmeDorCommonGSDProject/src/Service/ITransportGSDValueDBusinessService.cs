/*
 * Declares resolving a value as a JToken from a reference string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDValueDBusinessService
    {
        JToken GetValueByReference(string param);
    }
}
