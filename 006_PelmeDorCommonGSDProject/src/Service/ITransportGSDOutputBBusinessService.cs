/*
 * Declares reading an output entry as a JToken by a string parent argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDOutputBBusinessService
    {
        JToken GetOutputByParentId(string param);
    }
}
