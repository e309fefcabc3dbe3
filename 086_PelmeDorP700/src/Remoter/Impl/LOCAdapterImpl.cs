/*
 * Builds one LOC record from a hardware LOC definition (type, name, ETH and COM lists) and remote
 * LOC values (protocol, count and modules). Modules are resolved through the channel-group
 * adapter.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using System;
using NLog;

namespace PelmeDor.P700.Remoter.Impl
{
    /// <summary>
    /// LOC适配器实现
    /// </summary>
    [AppService(Names = new String[] { "RemoteLOCAdapter" }, Types = new Type[] { typeof(ILOCAdapter) })]
    public class LOCAdapterImpl : ILOCAdapter
    {
        /// <summary>
        /// 注册服务
        /// </summary>
        [AppResource("RemoteChannelGroupAdapter")] public IChannelGroupAdapter ModuleAdapter;

        /// <summary>
        /// 获取LOC
        /// </summary>
        /// <param name="remoteLOCJToken">远程LOCJToken</param>
        /// <param name="hardwareLOCJToken">硬件LOCJToken</param>
        /// <returns>返回LOCJToken</returns>
        public JToken GetLOC(JToken remoteLOCJToken, JToken hardwareLOCJToken)
        {
            JToken retVal = new JObject();
            retVal["LOCType"] = hardwareLOCJToken["LOCType"];
            retVal["LOCTypeName"] = hardwareLOCJToken["LOCTypeName"];
            retVal["Protocol"] = remoteLOCJToken["Protocol"];
            // The LOC itself always gets position "0" and order number 0.
            retVal["PositionName"] = "0";
            retVal["OrderNumber"] = 0;
            retVal["Count"] = remoteLOCJToken["Count"];
            retVal["ETHList"] = hardwareLOCJToken["ETHList"];
            retVal["COMList"] = hardwareLOCJToken["COMList"];

            var remoteModuleListJToken = remoteLOCJToken["ModuleList"] as JArray;
            if (null != remoteModuleListJToken && remoteModuleListJToken.Count > 0)
            {
                var jModuleList = ModuleAdapter.GetModuleList(remoteModuleListJToken);
                if (null != jModuleList && jModuleList.Count > 0)
                {
                    // When modules resolve, Count is overwritten with the number of resolved
                    // modules. For example, a remote Count of 4 with 3 resolvable modules gives 3.
                    // Otherwise the remote Count is kept and ModuleList is absent.
                    retVal["Count"] = jModuleList.Count;
                    retVal["ModuleList"] = jModuleList;
                }
            }
            return retVal;
        }

    }
}
