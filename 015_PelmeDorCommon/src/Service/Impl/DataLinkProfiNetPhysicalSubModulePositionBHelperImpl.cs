/*
 * Fetches a single position resource by its ID with one /Position/GetResource request to the event
 * server and returns the reply as a JToken. Unlike the by-key lookup, it adds no category.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetPhysicalSubModulePositionBHelper", Type = typeof(IDataLinkProfiNetPhysicalSubModulePositionBHelper))]
    public class DataLinkProfiNetPhysicalSubModulePositionBHelperImpl : IDataLinkProfiNetPhysicalSubModulePositionBHelper
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取PROFINET物理子模块位置
        /// </summary>
        /// <param name="param">资源ID</param>
        /// <returns>PROFINET物理子模块位置</returns>
        public JToken GetPosition(string param)
        {
            log.Debug("获取PROFINET物理子模块位置...");

            log.Debug("调用资源管理模块获取PROFINET物理子模块位置");
            // Only the Success callback assigns this local, and it is read after Request()
            // returns. It stays null on an error or when the reply is not a JToken, and errors are
            // only logged, not raised here.
            JToken positionJToken = null;
            ServerClient
                    .CreateRequest("/Position/GetResource", param)
                    .Success(positionObject =>
                    {
                        log.Debug("资源管理模块成功获取PROFINET物理子模块位置");
                        positionJToken = positionObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "资源管理模块未能成功获取PROFINET物理子模块位置");
                    })
                    .Request();

            log.Debug("获取完成");

            return positionJToken;
        }
    }
}
