/*
 * Declares reading a menu as a JToken by a string parent argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDMenuEBusinessService
    {
        JToken GetMenuByParentId(string param);
    }
}
