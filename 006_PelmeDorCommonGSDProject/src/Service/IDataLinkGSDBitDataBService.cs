using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Deletes by parent id as a string, or a single item as JSON.
    /// </summary>
    public interface IDataLinkGSDBitDataBService
    {
        /// <summary>
        /// 删除来自父对象id的位数据项列表(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteItemList(String param);

        /// <summary>
        /// 删除来自父对象的位数据项(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteItem(JToken param);
    }
}
