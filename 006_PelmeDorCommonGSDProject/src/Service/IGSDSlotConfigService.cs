/*
 * Declares listing slots as a JArray from one string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDSlotConfigService
    {
        JArray GetSlotList(string param);
    }
}
