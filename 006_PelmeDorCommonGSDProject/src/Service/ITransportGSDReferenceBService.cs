/*
 * Declares reading a reference as a JToken from one string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDReferenceBService
    {
        JToken GetReference(string param);
    }
}
