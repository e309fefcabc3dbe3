using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Neither add returns an id; the first argument holds the call parameters.
    /// </summary>
    public interface IDataLinkGSDModuleReferenceAService
    {
        /// <summary>
        /// 使用数组参数添加模块参考信息
        /// </summary>
        /// <param name="addReferenceListParam"></param>
        /// <param name="referenceJArray"></param>
        void AddReferenceList(JToken addReferenceListParam, JArray referenceJArray);

        /// <summary>
        /// 使用对象参数添加模块参考信息
        /// </summary>
        /// <param name="addReferenceParam"></param>
        /// <param name="referenceJToken"></param>
        void AddReference(JToken addReferenceParam, JToken referenceJToken);
    }
}
