using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Neither add returns an id; the first argument holds the call parameters.
    /// </summary>
    public interface IDataLinkGSDModuleAService
    {
        /// <summary>
        /// 使用数组参数添加模块列表
        /// </summary>
        /// <param name="addModuleListParam"></param>
        /// <param name="moduleJArray"></param>
        void AddModuleList(JToken addModuleListParam, JArray moduleJArray);
        /// <summary>
        /// 使用对象参数添加模块项
        /// </summary>
        /// <param name="addModuleParam"></param>
        /// <param name="moduleJToken"></param>
        void AddModule(JToken addModuleParam, JToken moduleJToken);
    }
}
