/*
 * Stores a category reference from a single JSON token, rather than the parent-plus-item token
 * pair that other DataLink Add methods take.
 */
using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDCategoryReferenceAService
    {
        /// <summary>
        /// 添加类别参考信息数据
        /// </summary>
        /// <param name="param"></param>
        /// <returns>新添加参考信息的id值</returns>
        String AddReference(JToken param);
    }
}
