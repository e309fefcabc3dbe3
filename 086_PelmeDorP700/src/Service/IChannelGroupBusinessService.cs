using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// Module operations called from the business layer.
    /// </summary>
    public interface IChannelGroupBusinessService
    {
        /// <summary>
        /// 根据名字添加模块
        /// </summary>
        /// <param name="param">模块名字</param>
        /// <returns>模块视图</returns>
        string AddModuleByName(JToken param);

        /// <summary>
        /// 添加模块
        /// </summary>
        /// <param name="param">模块JSON</param>
        /// <returns>模块视图</returns>
        string AddModule(JToken param);

        /// <summary>
        /// 更新模块
        /// </summary>
        /// <param name="param">模块JSON</param>
        void UpdateModule(JToken param);

        /// <summary>
        /// 删除模块
        /// </summary>
        void DeleteModule(string param);
    }
}
