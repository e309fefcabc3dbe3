using Newtonsoft.Json.Linq;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// CRUD for module groups stored in the database.
    /// </summary>
    public interface IChannelGroupService
    {
        /// <summary>
        /// 添加模块组
        /// </summary>
        /// <param name="param">模块视图</param>
        /// <returns>模块组ID</returns>
        string AddGroup(JToken param);

        /// <summary>
        /// 更新模块组
        /// </summary>
        /// <param name="param">模块组视图</param>
        void UpdateGroup(JToken param);

        /// <summary>
        /// 删除模块组
        /// </summary>
        /// <param name="param">模块组ID</param>
        void DeleteGroup(string param);

        /// <summary>
        /// 根据指定的模块组ID获取模块组
        /// </summary>
        /// <param name="param">模块组ID</param>
        /// <returns>模块组</returns>
        JToken GetGroup(string param);

        /// <summary>
        /// 根据指定的LOC模块ID获取模块组列表
        /// </summary>
        /// <param name="param">LOC模块ID</param>
        /// <returns>指定的模块组列表</returns>
        JArray GetGroupList(string param);
    }
}
