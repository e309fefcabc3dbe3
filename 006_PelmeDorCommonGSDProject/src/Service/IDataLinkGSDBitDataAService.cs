using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// The single add returns the new id, but the list add returns nothing.
    /// </summary>
    public interface IDataLinkGSDBitDataAService
    {
        /// <summary>
        /// 使用数组参数添加位数据项
        /// </summary>
        /// <param name="addItemListParam"></param>
        /// <param name="itemJArray"></param>
        void AddItemList(JToken addItemListParam, JArray itemJArray);

        /// <summary>
        /// 使用对象参数添加位数据项, 返回id
        /// </summary>
        /// <param name="addItemParam"></param>
        /// <param name="itemJToken"></param>
        /// <returns></returns>
        String AddItem(JToken addItemParam, JToken itemJToken);
    }
}
