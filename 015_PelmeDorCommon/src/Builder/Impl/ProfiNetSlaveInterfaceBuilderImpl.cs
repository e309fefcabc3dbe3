/*
 * Fetches a PROFINET slave interface record for a parent key. If a record comes back, it adds the
 * Ethernet port and the system submodule hub found for that same key. The result is null whenever
 * the interface itself is missing.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "ProfiNetSlaveInterfaceBuilder", Type = typeof(IProfiNetSlaveInterfaceBuilder))]
    public class ProfiNetSlaveInterfaceBuilderImpl : IProfiNetSlaveInterfaceBuilder
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ProfiNetSlaveETHPortBuilder")]
        public IProfiNetSlaveETHPortBuilder ETHBuilder;

        [AppResource("ProfiNetSystemSubModuleHubBuilder")]
        public IProfiNetSystemSubModuleHubBuilder SystemSubModuleHubBuilder;

        /// <summary>获取PROFINET从站接口</summary>
        /// <param name="param">数据表的外键编号，文本类型</param>
        public JToken GetInterfaceByParentId(string param)
        {
            log.Debug("获取PROFINET从站接口...");

            JToken interfaceJToken = null;
            log.Debug("调用数据库模块获取PROFINET从站接口");
            ServerClient.CreateRequest("/ProfiNet/Slave/GetInterfaceByParentId", param).Success((interfaceObject) =>
            {
                log.Debug("数据库模块成功获取PROFINET从站接口");
                interfaceJToken = interfaceObject as JToken;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取PROFINET从站接口");
            }).Request();
            #region 验证数据
            // Without an interface, the port and hub lookups are not made at all.
            if (interfaceJToken == null)
                goto End;
            #endregion
            #region 获取以太网接口端口
            // Both lookups use param, the key the caller passed in, rather than the Id of the
            // fetched interface. The results are written into the token the server returned, not
            // into a copy.
            JToken ethJToken = ETHBuilder.GetPortByParentId(param);
            if (ethJToken != null)
                interfaceJToken["ETH"] = ethJToken;
            #endregion
            #region 获取系统模块集线器
            JToken hubJToken = SystemSubModuleHubBuilder.GetHubByParentId(param);
            if (hubJToken != null)
                interfaceJToken["SystemSubModuleHub"] = hubJToken;
            #endregion
            End:
            log.Debug("获取完成");

            return interfaceJToken;
        }
    }
}
