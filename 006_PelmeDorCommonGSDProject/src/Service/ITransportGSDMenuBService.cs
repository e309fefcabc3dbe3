/*
 * Declares reading a menu as a JToken from one string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDMenuBService
    {
        JToken GetMenu(string param);
    }
}
