/*
 * Declares create, query and delete operations for categories, with lookups by a string argument
 * or by a JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDCategoryService
    {
        string AddCategory(JToken param);

        JToken GetCategoryByGSDId(JToken param);

        void DeleteCategoryList(string param);

        void DeleteCategory(string param);
        JArray GetCategoryList(string param);
    }
}
