/*
 * Top of the builder chain: fetches one DP configuration by parent id and nests its devices, which
 * in turn carry their packs, modules and channels. The input token must hold ParentId, AddrIn and
 * AddrOut. The two address values are passed down so the device builder can offset module
 * addresses.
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
    [AppService(Names = new[] { "DPConfigBuilder" }, Types = new[] { typeof(IDPConfigBuilder) })]
    public class DPConfigBuilderImpl : IDPConfigBuilder
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("DPDeviceBuilder")]
        public IDPDeviceBuilder DeviceBuilder;

        //根据父级ID获取DP配置
        public JToken GetConfigByParentId(JToken param)
        {
            var parentId = param.Value<string>("ParentId");
            var addrIn = param.Value<int>("AddrIn");
            var addrOut = param.Value<int>("AddrOut");
            //调用数据库模块获取DP配置
            log.Debug("调用数据库模块获取DP配置");
            JToken configJToken = null;
            // Only the parent id string is sent; the address values stay local and are added back
            // below.
            ServerClient.CreateRequest("/DP/GetConfigByParentId", parentId)
                .Success(delegate (object configObject)
                 {
                     log.Debug("数据库模块成功获取DP配置");
                     configJToken = configObject as JToken;
                 })
                .Error(delegate (Exception ex)
                 {
                     throw new Exception("数据库模块未能成功获取DP配置", ex);
                 })
                .Request();

            if (configJToken != null)
            {
                var id = configJToken.Value<string>("Id");
                // A new parameter is built because the device lookup needs the config's own Id as
                // ParentId, not the caller's parent id.
                var getDeviceParam = new JObject();
                getDeviceParam["ParentId"] = id;
                getDeviceParam["AddrIn"] = addrIn;
                getDeviceParam["AddrOut"] = addrOut;
                //获取设备
                var deviceJArray = DeviceBuilder.GetDeviceList(getDeviceParam);
                if (deviceJArray != null && deviceJArray.Count > 0)
                {
                    // DeviceList is left out when no devices are found, but the config is still
                    // returned.
                    configJToken["DeviceList"] = deviceJArray;
                }
                return configJToken;
            }
            else
            {
                return null;
            }
        }
    }
}
