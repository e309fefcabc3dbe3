/*
 * Declares reading a module as a JToken from one string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDModuleFBusinessService
    {
        JToken GetModule(string param);
    }
}
