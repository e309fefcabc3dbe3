/*
 * Declares adding IO config data and reading or deleting it by a string parent argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDIOConfigDataService
    {
        string AddData(JToken param);

        JToken GetDataByParentId(string param);

        void DeleteDataByParentId(string param);
    }
}
