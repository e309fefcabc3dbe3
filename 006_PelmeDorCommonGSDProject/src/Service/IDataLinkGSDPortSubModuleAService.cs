using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// The single add returns the new id; the list add returns none.
    /// </summary>
    public interface IDataLinkGSDPortSubModuleAService
    {
        /// <summary>
        /// 使用数组参数添加端口子模块
        /// </summary>
        /// <param name="addModuleListParam"></param>
        /// <param name="moduleJArray"></param>
        void AddModuleList(JToken addModuleListParam, JArray moduleJArray);

        /// <summary>
        /// 使用对象参数添加端口子模块
        /// </summary>
        /// <param name="addModuleParam"></param>
        /// <param name="moduleJToken"></param>
        /// <returns></returns>
        String AddModule(JToken addModuleParam, JToken moduleJToken);
    }
}
