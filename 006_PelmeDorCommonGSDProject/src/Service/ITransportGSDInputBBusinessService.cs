/*
 * Declares reading an input entry as a JToken by a string parent argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDInputBBusinessService
    {
        JToken GetInputByParentId(string param);
    }
}
