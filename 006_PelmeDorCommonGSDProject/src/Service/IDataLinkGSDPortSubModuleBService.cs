using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Deletes the list by parent id, or a single module as JSON.
    /// </summary>
    public interface IDataLinkGSDPortSubModuleBService
    {
        /// <summary>
        /// 删除来自父对象id的端口子模块列表(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteModuleList(String param);

        /// <summary>
        /// 删除来自父对象的端口子模块(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteModule(JToken param);
    }
}
