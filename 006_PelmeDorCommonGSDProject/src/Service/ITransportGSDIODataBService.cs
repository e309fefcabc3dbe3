/*
 * Declares reading IO data as a JToken by a string parent argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDIODataBService
    {
        JToken GetDataByParentId(string param);
    }
}
