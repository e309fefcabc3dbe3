/*
 * Loads the packs under a parent id and nests their modules. It sits in the middle of a chain:
 * this builder calls the module builder, which calls the channel builder. GetPackList fetches
 * /DP/GetPackList, then GetPack adds each pack's modules under ModuleList, editing the returned
 * tokens in place. Empty or missing results become null, and request errors are raised as a new
 * Exception that wraps them.
 */
using System;
using NLog;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Builder;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Names = new[] { "DPChannelPackBuilder" }, Types = new[] { typeof(IDPChannelPackBuilder) })]
    public class DPChannelPackBuilderImpl : IDPChannelPackBuilder
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("DPChannelGroupBuilder")]
        public IDPChannelGroupBuilder ChannelGroupBuilder;

        //获取DP扩展模块分组列表
        public JArray GetPackList(string param)
        {
            //调用数据库模块获取DP扩展模块分组列表
            log.Debug("调用数据库模块获取DP扩展模块分组列表");
            JArray packJArray = null;
            ServerClient.CreateRequest("/DP/GetPackList", param)
                .Success(delegate (object groupListObject)
                 {
                     log.Debug("数据库模块成功获取DP扩展模块分组列表");
                     packJArray = groupListObject as JArray;
                 })
                .Error(delegate (Exception ex)
                 {
                     throw new Exception("数据库模块未能成功获取DP扩展模块分组列表", ex);
                 })
                .Request();

            // Each pack starts one module request, and through it one channel request per module,
            // so the request count grows with the size of the tree.
            if (packJArray != null && packJArray.Count > 0)
            {
                var packCount = packJArray.Count;
                for (var i = 0; i < packCount; i++)
                {
                    var packJToken = packJArray[i];
                    //获取模块
                    GetPack(packJToken);
                }
                return packJArray;
            }
            else
            {
                return null;
            }


        }

        //获取DP扩展模块分组
        public JToken GetPack(JToken param)
        {
            var id = param.Value<string>("Id");
            //获取模块列表
            var moduleJArray = ChannelGroupBuilder.GetModuleList(id);
            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                // The key is left out when a pack has no modules; DPDeviceBuilderImpl checks for
                // that before reading it.
                param["ModuleList"] = moduleJArray;
            }
            return param;
        }

    }
}
