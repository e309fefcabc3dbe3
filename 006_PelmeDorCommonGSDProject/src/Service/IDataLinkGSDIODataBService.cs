/*
 * Contract for deleting IO data attached to a parent, identified by a string id.
 */
using System;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDIODataBService
    {
        /// <summary>
        /// 删除来自父对象id的IO配置数据(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteDataByParentId(String param);
    }
}
