using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Deletes the list by parent id, or a single module as JSON.
    /// </summary>
    public interface IDataLinkGSDModuleBService
    {
        /// <summary>
        /// 删除来自父对象id的模块列表(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteModuleList(String param);

        /// <summary>
        /// 删除来自父对象的模块项(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteModule(JToken param);
    }
}
