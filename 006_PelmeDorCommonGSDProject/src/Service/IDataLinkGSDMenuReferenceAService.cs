using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Neither the list add nor the single add returns an id.
    /// </summary>
    public interface IDataLinkGSDMenuReferenceAService
    {
        /// <summary>
        /// 使用数组参数添加菜单参考信息
        /// </summary>
        /// <param name="addReferenceListParam"></param>
        /// <param name="referenceJArray"></param>
        void AddReferenceList(JToken addReferenceListParam, JArray referenceJArray);

        /// <summary>
        /// 使用对象参数添加菜单参考信息
        /// </summary>
        /// <param name="addReferenceParam"></param>
        /// <param name="referenceJToken"></param>
        void AddReference(JToken addReferenceParam, JToken referenceJToken);
    }
}
