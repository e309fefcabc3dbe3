/*
 * Declares adding a MAU type list, reading it by a parent string, and deleting it.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDMAUTypeListService
    {
        string AddList(JToken param);

        JToken GetListByParentId(string param);

        void DeleteList(string param);
    }
}
