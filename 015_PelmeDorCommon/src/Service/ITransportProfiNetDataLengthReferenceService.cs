/*
 * Maps a string argument to a JToken result through one lookup method.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetDataLengthReferenceService
    {
        JToken GetReferenceByParentId(string param);
    }
}
