using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Only the single add returns an id; the list add returns none.
    /// </summary>
    public interface IDataLinkGSDDataItemAService
    {
        /// <summary>
        /// 使用数组参数添加数据项
        /// </summary>
        /// <param name="addItemListParam"></param>
        /// <param name="itemJArray"></param>
        void AddItemList(JToken addItemListParam, JArray itemJArray);

        /// <summary>
        /// 使用对象参数添加数据项, 返回id
        /// </summary>
        /// <param name="addItemParam"></param>
        /// <param name="itemJToken"></param>
        /// <returns></returns>
        String AddItem(JToken addItemParam, JToken itemJToken);
    }
}
