/*
 * Adds one GSD category reference by forwarding the caller's parameter unchanged to
 * /Project/GSD/Category/AddReference through ServerClient. It returns the Id that the Success
 * callback captures.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD分类的引用A程序服务实现
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDCategoryReferenceAService", Type = typeof(IDataLinkGSDCategoryReferenceAService))]
    public class DataLinkGSDCategoryReferenceAServiceImpl: IDataLinkGSDCategoryReferenceAService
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

        #region IDataLinkGSDCategoryReferenceAService 成员

        /// <summary>
        /// 添加项目的GSD分类引用
        /// </summary>
        /// <param name="param">引用父编号、文件编号、引用分类编号</param>
        /// <returns>GSD分类引用标识</returns>
        public string AddReference(JToken param)
        {
            log.Debug("添加项目的GSD分类引用...");
            // Stays null when the request fails or returns a non-string, so callers get null
            // rather than an exception.
            string referenceId = null;

            //调用数据库模块添加项目的GSD分类引用
            log.Debug("调用数据库模块添加项目的GSD分类引用");
            // No fields are checked or added here; whatever the caller put in param is what the
            // request carries.
            this.ServerClient.CreateRequest("/Project/GSD/Category/AddReference", param).Success((referenceIdObject) =>
            {
                log.Debug("数据库模块成功添加项目的GSD分类引用");
                referenceId = referenceIdObject as string;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功添加项目的GSD分类引用");
            }).Request();

            log.Debug("添加完成");

            // The value is read after Request() returns. The log line above is written on both
            // success and failure.
            return referenceId;
        }
        #endregion
    }
}
