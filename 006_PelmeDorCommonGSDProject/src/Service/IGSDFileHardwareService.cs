/*
 * Declares looking up a file as a JToken from a string name.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDFileHardwareService
    {
        JToken GetFileByName(string param);
    }
}
