/*
 * Declares adding text entries either as a JArray batch or as one JToken, each paired with a
 * parameter token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDTextAService
    {
        void AddTextList(JToken addTextListParam, JArray textJArray);
        void AddText(JToken addTextParam, JToken textJToken);
    }
}
