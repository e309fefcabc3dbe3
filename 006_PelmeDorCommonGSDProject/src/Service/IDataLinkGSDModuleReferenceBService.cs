/*
 * Contract for deleting module references under a parent id given as a single string.
 */
using System;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDModuleReferenceBService
    {
        /// <summary>
        /// 删除来自父对象id的模块参考信息列表(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteReferenceList(String param);
    }
}
