/*
 * Asks the global variable module to delete the global variable tied to a data ID. The raw string
 * param is sent to the delete-by-data-ID route over the event server. Success and failure are only
 * logged, and the method returns nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{

    /// <summary>
    /// 数据链接服务层：默认MQTT变量全局变量管理模块资源释放器实现
    /// </summary>
    [AppService(Name = "DataLinkDefaultMQTTVariableCALVOMEXReleaser", Type = typeof(IDataLinkDefaultMQTTVariableCALVOMEXReleaser))]
    public class DataLinkDefaultMQTTVariableCALVOMEXReleaserImpl : IDataLinkDefaultMQTTVariableCALVOMEXReleaser
    {

        #region 字段

        /// <summary>
        /// 日志器实例
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端实例
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region 方法

        /// <summary>
        /// 删除默认MQTT变量的全局变量
        /// 参数格式：JSON格式的字符串类型（默认MQTT变量的默认MQTT发布主题的ID）
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public void DeleteVariableByDataId(string param)
        {
            log.Debug("删除默认MQTT变量的全局变量...");

            {
                // 调用全局变量管理模块，删除默认MQTT变量的全局变量，无需等待返回删除状态
                log.Debug("调用全局变量管理模块删除默认MQTT变量的全局变量");

                // The ID string is sent as is with no lookup first. The memory releaser works
                // differently: it fetches the variable and deletes it by its own Id.
                ServerClient.CreateRequest("/CALVOMEX/DeleteVariableByDataId", param)
                .Success(_ =>
                {
                    log.Debug("全局变量管理模块成功删除默认MQTT变量的全局变量");
                })
                .Error(ex =>
                {
                    // A failed delete is only logged; the method still logs completion and returns
                    // normally.
                    log.Error(ex, "全局变量管理模块未能成功删除默认MQTT变量的全局变量");
                })
                .Request();
            }

            log.Debug("删除完成");
        }
        #endregion

    }

}
