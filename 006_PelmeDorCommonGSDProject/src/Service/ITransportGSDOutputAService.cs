/*
 * Declares reading one output entry as a JToken from a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDOutputAService
    {
        JToken GetOutput(JToken param);
    }
}
