/*
 * Contract for deleting parameter references under a parent id passed as a string.
 */
using System;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDParameterReferenceBService
    {
        /// <summary>
        /// 删除来自父对象id的参数参考信息列表(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteReferenceList(String param);
    }
}
