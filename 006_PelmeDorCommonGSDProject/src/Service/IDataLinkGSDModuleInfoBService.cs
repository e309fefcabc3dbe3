/*
 * Contract for deleting the module info records held under a parent id passed as a string.
 */
using System;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDModuleInfoBService
    {
        /// <summary>
        /// 删除来自父对象id的模块项信息列表(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteInfoByParentId(String param);
    }
}
