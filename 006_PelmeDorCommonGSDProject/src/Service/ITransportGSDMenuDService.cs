/*
 * Declares listing menus as a JArray for a data argument given as a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDMenuDService
    {
        JArray GetMenuListByDataId(string param);
    }
}
