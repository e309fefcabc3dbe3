/*
 * Supplies the module code for the custom hardware configuration by hashing a fixed string.
 */
using Mimevan.Tools.App.Local;

namespace PelmeDor.P500
{
    /// <summary>
    /// P500.定制.硬件配置的模块
    /// </summary>
    public static class CustomHardwareModule
    {
        // 获取模块代码
        public static int GetCode()
        {
            return "P500CustomHardware".GetHashCode();
        }
    }
}
