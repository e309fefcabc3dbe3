/*
 * Declares listing assign entries as a JArray from one string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDAssignBService
    {
        JArray GetAssignList(string param);
    }
}
