/*
 * Contract for deleting the IO inputs under a parent whose id is given as a string.
 */
using System;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDInputBService
    {
        /// <summary>
        /// 删除来自父对象id的IO输入(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteInputByParentId(String param);
    }
}
