/*
 * Declares fetching modules by reference from a string, typed as a JToken result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDModuleEBusinessService
    {
        JToken GetModuleListByReference(string param);
    }
}
