using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// Lists and selects the supported hardware versions.
    /// </summary>
    public interface IHardwareVersionSelecter
    {
        /// <summary>
        /// 获取已经适配的CI710版本列表
        /// </summary>
        /// <returns>版本列表</returns>
        JArray GetVersionList();

        /// <summary>
        /// 选择当前版本
        /// </summary>
        /// <param name="param">版本名称</param>
        void SelectVersion(string param);

        /// <summary>
        /// 获取当前版本
        /// </summary>
        /// <returns>版本名称</returns>
        string GetEnableVersion();
    }
}
