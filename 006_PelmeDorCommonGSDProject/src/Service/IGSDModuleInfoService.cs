/*
 * Declares adding module info and reading or deleting it by a string parent argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDModuleInfoService
    {
        string AddInfo(JToken param);

        JToken GetInfoByParentId(string param);

        void DeleteInfoByParentId(string param);
    }
}
