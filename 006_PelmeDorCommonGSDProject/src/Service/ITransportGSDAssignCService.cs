/*
 * Declares reading one assign entry as a JToken from a string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDAssignCService
    {
        JToken GetAssign(string param);
    }
}
