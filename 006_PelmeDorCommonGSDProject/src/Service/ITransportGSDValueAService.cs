/*
 * Declares reading a value as a JToken from a JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDValueAService
    {
        JToken GetValue(JToken param);
    }
}
