using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Neither add returns an id; the parent is given in the parameter object.
    /// </summary>
    public interface IDataLinkGSDMenuAService
    {
        /// <summary>
        /// 使用数组参数添加菜单项
        /// </summary>
        /// <param name="addMenuListParam"></param>
        /// <param name="menuJArray"></param>
        void AddMenuList(JToken addMenuListParam, JArray menuJArray);
        /// <summary>
        /// 使用对象参数添加菜单项
        /// </summary>
        /// <param name="addMenuParam"></param>
        /// <param name="menuJToken"></param>
        void AddMenu(JToken addMenuParam, JToken menuJToken);
    }
}
