using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Neither add returns an id; the parent is given in the parameter object.
    /// </summary>
    public interface IDataLinkGSDInterfaceSubModuleAService
    {
        /// <summary>
        /// 使用数组参数添加接口子模块
        /// </summary>
        /// <param name="addModuleListParam"></param>
        /// <param name="moduleJArray"></param>
        void AddModuleList(JToken addModuleListParam, JArray moduleJArray);
        /// <summary>
        /// 使用对象参数添加接口子模块
        /// </summary>
        /// <param name="addModuleParam"></param>
        /// <param name="moduleJToken"></param>
        void AddModule(JToken addModuleParam, JToken moduleJToken);
    }
}
