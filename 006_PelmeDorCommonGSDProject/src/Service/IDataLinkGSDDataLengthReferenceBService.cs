/*
 * Contract for deleting data length references matched by a data id passed as a string.
 */
using System;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDDataLengthReferenceBService
    {
        /// <summary>
        /// 根据数据id删除数据长度参考信息
        /// </summary>
        /// <param name="param">包含数据长度参考信息DataId值的查询条件</param>
        void DeleteReferenceByDataId(String param);
    }
}
