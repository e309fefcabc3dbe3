/*
 * Declares adding IO data from a JToken, reading it directly or by parent, and deleting it.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDIODataService
    {
        string AddData(JToken param);

        JToken GetData(string param);

        JToken GetDataByParentId(string param);

        void DeleteData(string param);
    }
}
