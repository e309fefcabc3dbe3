/*
 * Contract for removing category references, taking the whole set of ids as one string.
 */
using System;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDCategoryReferenceBService
    {
        /// <summary>
        /// 删除类别参考信息列表
        /// </summary>
        /// <param name="param">包含类别参考信息id值的id列表</param>
        void DeleteReferenceList(String param);
    }
}
