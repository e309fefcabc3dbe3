using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// The single add returns the new id; the list add returns none.
    /// </summary>
    public interface IDataLinkGSDSubModuleReferenceAService
    {
        /// <summary>
        /// 使用数组参数添加子模块参考信息
        /// </summary>
        /// <param name="addReferenceListParam"></param>
        /// <param name="referenceJArray"></param>
        void AddReferenceList(JToken addReferenceListParam, JArray referenceJArray);

        /// <summary>
        /// 使用对象参数添加子模块参考信息, 返回id
        /// </summary>
        /// <param name="addReferenceParam"></param>
        /// <param name="referenceJToken"></param>
        /// <returns></returns>
        String AddReference(JToken addReferenceParam, JToken referenceJToken);
    }
}
