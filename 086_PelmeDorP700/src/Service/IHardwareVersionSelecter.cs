using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    // 硬件版本号选择器
    // P700GST有两种硬件配置文件，分割为V8和V9版本
    // 数据库默认加载最高版本
    public interface IHardwareVersionSelecter
    {
        /// <summary>
        /// 获取硬件版本号列表
        /// </summary>
        /// <returns>硬件版本号列表</returns>
        JArray GetVersionList();

        /// <summary>
        /// 选择硬件版本
        /// </summary>
        /// <param name="param">硬件版本，目前支持：V8和V9</param>
        void SelectVersion(string param);

        /// <summary>
        /// 获取已选择硬件版本号
        /// </summary>
        /// <returns>硬件版本号</returns>
        string GetEnableVersion();
    }
}
