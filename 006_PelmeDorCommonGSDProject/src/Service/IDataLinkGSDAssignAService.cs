using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// The list form and the single form share the same parameter object; only the payload differs.
    /// </summary>
    public interface IDataLinkGSDAssignAService
    {

        /// <summary>
        /// 使用关联数组参数添加作用关系
        /// </summary>
        /// <param name="addAssignListParam"></param>
        /// <param name="assignJArray"></param>
        void AddAssignList(JToken addAssignListParam, JArray assignJArray);

        /// <summary>
        /// 使用关联对象参数添加作用关系
        /// </summary>
        /// <param name="addAssignParam"></param>
        /// <param name="assignJToken"></param>
        void AddAssign(JToken addAssignParam, JToken assignJToken);
    }
}
