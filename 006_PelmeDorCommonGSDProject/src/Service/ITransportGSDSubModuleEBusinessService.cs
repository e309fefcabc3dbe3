/*
 * Declares fetching submodules by reference from a string, typed as a JToken result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDSubModuleEBusinessService
    {
        JToken GetModuleListByReference(string param);
    }
}
