/*
 * Declares resolving a text string from a JToken parameter, one call only.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDTextAService
    {
        string GetText(JToken param);
    }
}
