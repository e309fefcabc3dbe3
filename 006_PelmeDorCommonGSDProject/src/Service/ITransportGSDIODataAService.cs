/*
 * Declares reading IO data as a JToken from a JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDIODataAService
    {
        JToken GetData(JToken param);
    }
}
