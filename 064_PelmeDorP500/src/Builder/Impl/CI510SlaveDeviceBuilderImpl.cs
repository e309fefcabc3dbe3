/*
 * Adds a slave device's extension units to its JSON token. It reads the token's Id, asks the LOC
 * hub builder for the units under that ID, and writes them back into the same token.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Builder.Impl
{
    /// <summary>
    /// 控制器CI510从设备编译器实现
    /// </summary>
    [AppServiceAttribute(Names = new string[] { "CI510SlaveDeviceBuilder" }, Types = new Type[] { typeof(ICI510SlaveDeviceBuilder) })]
    public class CI510SlaveDeviceBuilderImpl : ICI510SlaveDeviceBuilder
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 后台服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        // LOC hub builder resolved by name. It supplies the extension-unit array for a given
        // parent ID.
        [AppResource("LOCHubBuilder")]
        public ILOCHubBuilder LOCHubBuilder;

        /// <summary>
        /// 编译，根据设备
        /// </summary>
        /// <param name="param">参数：设备</param>
        /// <returns>可空JToken</returns>
        public JToken GetDevice(JToken param)
        {
            // The token passed in is modified in place and the same instance is returned, so the
            // caller's object gains the new properties.
            string deviceId = param.Value<string>("Id");
            #region 获取扩展单元
            JArray lOCJArray = LOCHubBuilder.GetLOCListByParentId(deviceId);
            // Count and LOCList are set only when at least one unit comes back. For example, 3
            // units give Count = 3; with none, the token is returned unchanged.
            if (lOCJArray != null && lOCJArray.Count > 0)
            {
                param["Count"] = lOCJArray.Count;
                param["LOCList"] = lOCJArray;
            }
            #endregion
            return param;
        }
    }
}
