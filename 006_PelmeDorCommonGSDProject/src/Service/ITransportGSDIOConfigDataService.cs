/*
 * Declares reading IO config data as a JToken by a string parent argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDIOConfigDataService
    {
        JToken GetDataByParentId(string param);
    }
}
