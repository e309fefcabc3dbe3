/*
 * Declares reading one input entry as a JToken from a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDInputAService
    {
        JToken GetInput(JToken param);
    }
}
