using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// The single add returns the new id, which callers can use as a parent key.
    /// </summary>
    public interface IDataLinkGSDCategoryAService
    {
        /// <summary>
        /// 使用数组作参数,添加类别
        /// </summary>
        /// <param name="addCategoryListParam"></param>
        /// <param name="categoryJArray"></param>
        void AddCategoryList(JToken addCategoryListParam, JArray categoryJArray);

        /// <summary>
        /// 使用对象作参数,添加类别
        /// </summary>
        /// <param name="addCategoryParam"></param>
        /// <param name="categoryJToken"></param>
        /// <returns></returns>
        String AddCategory(JToken addCategoryParam, JToken categoryJToken);
    }
}
