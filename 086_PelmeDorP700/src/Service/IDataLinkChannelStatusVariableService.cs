using SYRITIALib;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// Keeps status variables in step with the linked data source.
    /// </summary>
    public interface IDataLinkChannelStatusVariableService
    {
        /// <summary>
        /// 添加变量
        /// </summary>
        /// <param name="param">开始地址</param>
        /// <param name="channelStatusVariableParam">变量JSON</param>
        /// <returns>变量ID</returns>
        string AddVariable(JToken param, JToken channelStatusVariableParam);

        /// <summary>
        /// 刷新变量
        /// </summary>
        /// <param name="param">开始地址</param>
        void FlushVariable(JToken param);

        /// <summary>
        /// 更新变量
        /// </summary>
        /// <param name="param">变量JSON</param>
        void UpdateVariable(JToken param);
    }
}
