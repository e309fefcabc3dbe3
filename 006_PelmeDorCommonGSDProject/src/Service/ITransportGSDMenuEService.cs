/*
 * Declares reading a menu as a JToken by a string parent argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDMenuEService
    {
        JToken GetMenuByParentId(string param);
    }
}
