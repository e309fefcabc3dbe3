/*
 * Declares reading a value reference as a JToken by a string parent argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDValueReferenceService
    {
        JToken GetReferenceByParentId(string param);
    }
}
