/*
 * Declares adding text, looking it up by a JToken, and deleting a text list.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDTextService
    {
        string AddText(JToken param);
        JToken GetTextByGSDId(JToken param);
        void DeleteTextList(string param);
    }
}
