using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Deletes the list by parent id, or a single menu as JSON.
    /// </summary>
    public interface IDataLinkGSDMenuBService
    {
        /// <summary>
        /// 删除来自父对象id的菜单项列表(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteMenuList(String param);
        /// <summary>
        /// 删除来自父对象的菜单项(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteMenu(JToken param);
    }
}
