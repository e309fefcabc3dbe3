/*
 * Declares reading a value as a JToken from one string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDValueBService
    {
        JToken GetValue(string param);
    }
}
