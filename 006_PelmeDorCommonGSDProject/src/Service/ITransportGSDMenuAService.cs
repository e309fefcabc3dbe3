/*
 * Declares reading a menu as a JToken from a JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDMenuAService
    {
        JToken GetMenu(JToken param);
    }
}
