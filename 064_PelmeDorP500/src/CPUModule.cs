/*
 * Returns the runtime hash code of the fixed text "P500CPU" as this module's code.
 */
namespace PelmeDor.P500
{
    /// <summary>
    /// P500桌面软件控制器参数模块
    /// </summary>
    public static class CPUModule
    {
        public static int GetCode()
        {
            return ("P500CPU").GetHashCode();
        }
    }
}
