/*
 * Declares resolving text from a reference given as a JToken, returning a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDTextBService
    {
        string GetTextByReference(JToken param);
    }
}
