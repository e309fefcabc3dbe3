/*
 * Deletes GSD timing properties by parent id with one request through ServerClient to
 * /Project/GSD/Timing/DeletePropertiesByParentId.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD时间属性B程序服务实现
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDTimingPropertiesBService", Type = typeof(IDataLinkGSDTimingPropertiesBService))]
    public class DataLinkGSDTimingPropertiesBServiceImpl: IDataLinkGSDTimingPropertiesBService
    {
        /// <summary>
        /// CSS交换件客户端接口
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region IDataLinkGSDTimingPropertiesBService 成员

        /// <summary>
        /// 删除项目的GSD时间属性
        /// </summary>
        /// <param name="param">关系父编号</param>
        public void DeletePropertiesByParentId(string param)
        {
            log.Debug("删除项目的GSD时间属性...");
            //调用数据库模块删除项目的GSD时间属性
            log.Debug("调用数据库模块删除项目的GSD时间属性");
            // The parent id is passed unchanged, including null. The result is ignored and a
            // failure only reaches the log, so the caller sees no error from a failed delete.
            this.ServerClient.CreateRequest("/Project/GSD/Timing/DeletePropertiesByParentId", param).Success((_) =>
            {
                log.Debug("数据库模块成功删除项目的GSD时间属性");
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除项目的GSD时间属性");
            }).Request();

            log.Debug("删除完成");
        }
        #endregion
    }
}
