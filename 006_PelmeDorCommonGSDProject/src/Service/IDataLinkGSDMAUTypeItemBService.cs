/*
 * Contract for deleting MAU type record items that belong to a parent id passed as a string.
 */
using System;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDMAUTypeItemBService
    {
        /// <summary>
        /// 删除来自父对象id的位模块类型记录数据项列表(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteItemList(String param);
    }
}
