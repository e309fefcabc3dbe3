using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Deletes the list by parent id, or a single category as JSON.
    /// </summary>
    public interface IDataLinkGSDCategoryBService
    {
        /// <summary>
        /// 删除来自父对象id类别列表(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteCategoryList(string param);

        /// <summary>
        /// 删除来自父对象的类别(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteCategory(JToken param);
    }
}
