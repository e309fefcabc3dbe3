using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    /// <summary>
    /// TreeDeviceNodeListView
    /// </summary>
    public interface ITDNLV : IAppUI
    {
        /// <summary>
        /// 添加設備
        /// </summary>
        void AddTDD(JToken param);
        /// <summary>
        /// 取得設備列表
        /// </summary>
        /// <returns></returns>
        JArray GetTDDList();
        /// <summary>
        /// 適用過濾
        /// </summary>
        /// <param name="param"></param>
        void ApplyFilter(JToken param);
        /// <summary>
        /// 清空
        /// </summary>
        void Clear();
    }
}
