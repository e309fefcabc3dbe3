/*
 * Contract for deleting IO outputs belonging to a parent whose id is a string.
 */
using System;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDOutputBService
    {
        /// <summary>
        /// 删除来自父对象id的IO输出(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteOutputByParentId(String param);
    }
}
