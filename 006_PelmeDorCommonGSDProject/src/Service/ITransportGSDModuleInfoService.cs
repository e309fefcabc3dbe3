/*
 * Declares reading module info as a JToken by a string parent argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDModuleInfoService
    {
        JToken GetInfoByParentId(string param);
    }
}
