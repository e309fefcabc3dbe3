/*
 * Looks up the single Ethernet port record of a PROFINET slave by its parent key and returns the
 * server's token unchanged.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "ProfiNetSlaveETHPortBuilder", Type = typeof(IProfiNetSlaveETHPortBuilder))]
    public class ProfiNetSlaveETHPortBuilderImpl : IProfiNetSlaveETHPortBuilder
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>获取PROFINET从站网络端口</summary>
        /// <param name="param">数据表的外键编号，文本类型</param>
        public JToken GetPortByParentId(string param)
        {
            log.Debug("获取PROFINET从站网络端口...");

            JToken portJToken = null;
            log.Debug("调用数据库模块获取PROFINET从站网络端口");
            // portJToken is set only by the Success callback. An error gives null, and so does a
            // reply that is not a JToken.
            ServerClient.CreateRequest("/View/ProfiNet/Slave/ETH/GetPortByParentId", param).Success((portObject) =>
            {
                log.Debug("数据库模块成功获取PROFINET从站网络端口");
                portJToken = portObject as JToken;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取PROFINET从站网络端口");
            }).Request();
            log.Debug("获取完成");

            // Unlike the list builders, nothing is filtered here, so an empty object from the
            // server is returned as it is.
            return portJToken;
        }
    }
}
