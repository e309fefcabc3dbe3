using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// The single add returns the new id, which the list add does not.
    /// </summary>
    public interface IDataLinkGSDMAUTypeItemAService
    {
        /// <summary>
        /// 使用数组参数添加位模块类型记录数据项
        /// </summary>
        /// <param name="addItemListParam"></param>
        /// <param name="itemJArray"></param>
        void AddItemList(JToken addItemListParam, JArray itemJArray);

        /// <summary>
        /// 使用对象参数添加位模块类型记录数据项, 返回id
        /// </summary>
        /// <param name="addItemParam"></param>
        /// <param name="itemJToken"></param>
        /// <returns></returns>
        String AddItem(JToken addItemParam, JToken itemJToken);
    }
}
