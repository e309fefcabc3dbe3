using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Deletes the list by parent id, or a single item as JSON.
    /// </summary>
    public interface IDataLinkGSDDataItemBService
    {
        /// <summary>
        /// 删除来自父对象id的数据项列表(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteItemList(String param);

        /// <summary>
        /// 删除来自父对象的数据项(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteItem(JToken param);
    }
}
