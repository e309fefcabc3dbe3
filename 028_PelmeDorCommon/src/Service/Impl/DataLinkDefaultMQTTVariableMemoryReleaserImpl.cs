/*
 * Deletes a default MQTT variable in two steps over the event server: it fetches the variable for
 * the given data ID, reads its Id, then sends that Id to the delete route. The Success callback
 * captures the fetch result in a local variable. The do/while(false) block lets a missing result
 * skip the delete with a break.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{

    /// <summary>
    /// 数据链接服务层：默认MQTT变量内存资源释放器实现
    /// </summary>
    [AppService(Name = "DataLinkDefaultMQTTVariableMemoryReleaser", Type = typeof(IDataLinkDefaultMQTTVariableMemoryReleaser))]
    public class DataLinkDefaultMQTTVariableMemoryReleaserImpl : IDataLinkDefaultMQTTVariableMemoryReleaser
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

            do
            {
                // 调用全局变量管理模块，删除默认MQTT变量的全局变量，需要同步等待返回删除结果
                log.Debug("调用全局变量管理模块获取默认MQTT变量的全局变量");

                // Stays null unless the Success callback assigns it; a failed request or a result
                // that is not a JToken leaves it null.
                JToken variableJToken = null; // 默认MQTT变量的全局变量

                // The value is read right after Request() returns, so the null check below depends
                // on the callback having run by then.
                ServerClient.CreateRequest("/TMMM/GetVariableByDataId", param)
                .Success(variableObject =>
                {
                    log.Debug("全局变量管理模块成功获取默认MQTT变量的全局变量");
                    variableJToken = variableObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "全局变量管理模块未能成功获取默认MQTT变量的全局变量");
                })
                .Request();

                // With no variable for this data ID there is nothing to delete, so the block is
                // left and only completion is logged.
                if (variableJToken == null)
                {
                    break;
                }

                // The delete route takes the variable's own Id, not the data ID passed in as
                // param.
                string variableId = variableJToken.Value<string>("Id"); // 默认MQTT变量的全局变量ID

                log.Debug("调用全局变量管理模块删除默认MQTT变量的全局变量");

                ServerClient.CreateRequest("/TMMM2/DeleteVariable", variableId)
                .Success(_ =>
                {
                    log.Debug("全局变量管理模块成功删除默认MQTT变量的全局变量");
                })
                .Error(ex =>
                {
                    log.Error(ex, "全局变量管理模块未能成功删除默认MQTT变量的全局变量");
                })
                .Request();
            } while (false);

            log.Debug("删除完成");
        }
        #endregion

    }

}
