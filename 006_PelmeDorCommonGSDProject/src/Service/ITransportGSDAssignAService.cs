/*
 * Declares reading one assign entry as a JToken from a JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDAssignAService
    {
        JToken GetAssign(JToken param);
    }
}
