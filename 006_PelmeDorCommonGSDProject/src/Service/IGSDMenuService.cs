/*
 * Declares create, read and delete operations for menus, with lookups by string, by an order
 * number token or by a GSD id token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDMenuService
    {
        string AddMenu(JToken param);

        JArray GetMenuList(string param);

        JToken GetMenu(string param);

        JToken GetMenuByOrderNumber(JToken param);

        JToken GetMenuByGSDId(JToken param);

        void DeleteMenu(string param);
    }
}
