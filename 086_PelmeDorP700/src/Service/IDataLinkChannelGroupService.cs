using Newtonsoft.Json.Linq;
using PelmeDor.P700.Dao;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// Keeps module groups in step with the linked data source.
    /// </summary>
    public interface IDataLinkChannelGroupService
    {
        /// <summary>
        /// 添加模块列表
        /// </summary>
        /// <param name="param">LOC模块ID</param>
        /// <param name="moduleJArray">模块组JSON列表</param>
        void AddModuleList(JToken param, JArray moduleJArray);

        /// <summary>
        /// 添加模块组
        /// </summary>
        /// <param name="param">LOC模块ID</param>
        /// <param name="moduleJToken">模块组JSON</param>
        /// <returns>模块组ID</returns>
        string AddModule(JToken param, JToken moduleJToken);

        /// <summary>
        /// 刷新模块组列表
        /// </summary>
        /// <param name="param">LOC模块ID</param>
        void FlushModuleList(JToken param);

        /// <summary>
        /// 刷新模块组
        /// </summary>
        /// <param name="param">LOC模块ID</param>
        /// <param name="moduleJToken">模块JSON</param>
        void FlushModule(JToken param, JToken moduleJToken);

        /// <summary>
        /// 更新模块组
        /// </summary>
        /// <param name="param">模块JSON</param>
        void UpdateModule(JToken param);

        /// <summary>
        /// 递归删除模块组列表
        /// </summary>
        /// <param name="param">LOC模块ID</param>
        void DeleteModuleList(string param);

        /// <summary>
        /// 递归删除模块组
        /// </summary>
        /// <param name="param">模块ID</param>
        void DeleteModule(string param);

        /// <summary>
        /// 递归清空模块组列表
        /// </summary>
        /// <param name="param">LOC模块ID</param>
        void ClearModuleList(string param);

        /// <summary>
        /// 生成IOCNameAndDesc对象
        /// </summary>
        /// <param name="param">CI700模块ID</param>
        JToken GenerateIOCNameAndDesc(string param);

    }
}
