/*
 * Removes the GSD category references under one parent with a single request to
 * /Project/GSD/Category/DeleteReferenceList. The parent id is passed through ServerClient
 * unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD分类的引用B程序服务实现
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDCategoryReferenceBService", Type = typeof(IDataLinkGSDCategoryReferenceBService))]
    public class DataLinkGSDCategoryReferenceBServiceImpl: IDataLinkGSDCategoryReferenceBService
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

        #region IDataLinkGSDCategoryReferenceBService 成员

        /// <summary>
        /// 删除项目的GSD分类引用列表
        /// </summary>
        /// <param name="param">分类父编号</param>
        public void DeleteReferenceList(string param)
        {
            log.Debug("删除项目的GSD分类引用列表...");

            //调用数据库模块删除项目的GSD分类引用列表
            log.Debug("调用数据库模块删除项目的GSD分类引用列表");
            // There is no lookup or per-reference loop here; the one request covers the whole
            // list. Its result is ignored and a failure is only logged, so the caller cannot tell
            // whether anything was removed.
            this.ServerClient.CreateRequest("/Project/GSD/Category/DeleteReferenceList", param).Success((_) =>
            {
                log.Debug("数据库模块成功删除项目的GSD分类引用列表");
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除项目的GSD分类引用列表");
            }).Request();

            log.Debug("删除完成");
        }

        #endregion
    }
}
