/*
 * Declares reading a reference as a JToken from a JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDReferenceAService
    {
        JToken GetReference(JToken param);
    }
}
