using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    /// <summary>
    /// Pushes module list data to a remote side.
    /// </summary>
    public interface ICI710ChannelGroupRemoter
    {
        /// <summary>
        /// 获取模块列表
        /// </summary>
        /// <param name="param">模块列表</param>
        void GetModuleList(JToken param);

    }
}
