using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Deletes the list by parent id, or a single item as JSON.
    /// </summary>
    public interface IDataLinkGSDParameterRecordDataItemBService
    {
        /// <summary>
        /// 删除来自父对象id的记录数据参数项列表(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteItemList(String param);

        /// <summary>
        /// 删除来自父对象的记录数据参数项(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteItem(JToken param);
    }
}
