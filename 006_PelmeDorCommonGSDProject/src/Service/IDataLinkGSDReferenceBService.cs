/*
 * Contract for deleting references in two ways: every reference under a parent id given as a
 * string, or a single reference described by a JSON token.
 */
using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDReferenceBService
    {
        /// <summary>
        /// 删除来自父对象id的参考信息列表(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteReferenceList(String param);
        /// <summary>
        /// 删除来自父对象的参考信息(根据id)
        /// </summary>
        void DeleteReference(JToken param);
    }
}
