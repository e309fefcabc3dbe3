using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Groups variables into storage areas and orders them within each area.
    /// </summary>
    public interface IModBusDeviceHelper
    {
        /// <summary>
        /// 转换为存储区列表
        /// </summary>
        /// <param name="param">变量列表</param>
        JArray ToAreaList(JArray param);

        /// <summary>
        /// 存储区内变量排序
        /// </summary>
        JArray SortVariableList(JArray param);
    }
}
