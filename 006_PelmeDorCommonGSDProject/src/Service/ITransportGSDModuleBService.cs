/*
 * Declares reading a module as a JToken from a JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDModuleBService
    {
        JToken GetModule(JToken param);
    }
}
