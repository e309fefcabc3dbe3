/*
 * Declares create, query and delete operations for assign entries, with creation taking a JToken
 * and returning a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDAssignService
    {
        string AddAssign(JToken param);

        JArray GetAssignList(string param);

        JToken GetAssignByContent(JToken param);

        void DeleteAssignList(string param);

        void DeleteAssign(string param);
    }
}
