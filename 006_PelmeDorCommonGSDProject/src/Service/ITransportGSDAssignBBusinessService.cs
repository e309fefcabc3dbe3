/*
 * Declares listing assign entries as a JArray from one string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDAssignBBusinessService
    {
        JArray GetAssignList(string param);
    }
}
