/*
 * Resolves a GSD file name to a file Id and creates the file when the lookup finds none. The name
 * is first looked up through the event server. If no file token comes back, the same name is sent
 * to the add request, and the string it returns is used as the Id. The result is null or empty
 * when both steps fail.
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
    /// PROFINETGSD文件A硬件服务实现
    /// </summary>
    [AppService(Name = "ProfiNetFileAHardwareService", Type = typeof(IProfiNetFileAHardwareService))]
    public class ProfiNetFileAHardwareServiceImpl: IProfiNetFileAHardwareService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 依赖注入

        /// <summary>
        /// 客户端事件服务器
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        #endregion

        #region 共有方法
        /// <summary>
        /// 业务：根据名称获取GSD文件
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string GetFileIdByName(string param)
        {
            log.Debug("获取项目的GSD文件ID...");
            string fileId = null;

            log.Debug("调用数据库模块获取项目的GSD文件");
            JToken fileJToken = null;
            ServerClient.CreateRequest("/Project/GSD/GetFileByName", param)
            .Success(fileObject => {
                log.Debug("数据库模块成功获取项目的GSD文件");
                fileJToken = fileObject as JToken;
            })
            .Error(ex => {
                log.Error(ex, "数据库模块未能成功获取项目的GSD文件");
            }).Request();
            // A failed lookup and a missing file both leave fileJToken null, so a lookup error
            // also leads to an add attempt.
            if (fileJToken != null)
            {
                fileId = fileJToken.Value<string>("Id");
            }
            else
            {
                log.Debug("调用业务模块添加项目的GSD文件");
                ServerClient.CreateRequest("/Business/Project/GSD/AddFileByName", param)
                .Success(fileIdObject => {
                    log.Debug("业务模块成功添加项目的GSD文件");
                    // A reply that is not a string leaves fileId null, which the check below logs
                    // as a failure.
                    fileId = fileIdObject as string;
                })
                .Error(ex => {
                    log.Error(ex, "业务模块未能成功添加项目的GSD文件");
                }).Request();
                if (string.IsNullOrEmpty(fileId))
                {
                    log.Error("无法添加项目的GSD文件");
                }
            }

            log.Debug("获取完成");

            return fileId;
        }
        #endregion
    }
}
