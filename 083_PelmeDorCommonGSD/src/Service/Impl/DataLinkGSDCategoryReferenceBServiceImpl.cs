/*
 * Asks the database module, through the event server client, to delete a list of GSD category
 * references.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "DataLinkGSDCategoryReferenceBService", Type = typeof(IDataLinkGSDCategoryReferenceBService))]
    public class DataLinkGSDCategoryReferenceBServiceImpl : IDataLinkGSDCategoryReferenceBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Gives the caller no result: success and failure are only logged, so from here a failed
        /// delete cannot be told apart from a successful one.
        /// </summary>
        public void DeleteReferenceList(string param)
        {
            log.Debug("删除GSD分类引用列表...");
            log.Debug("调用数据库模块删除GSD分类引用列表");
            ServerClient.CreateRequest("/GSD/Category/DeleteReferenceList", param)
                    .Success(_ =>
                    {
                        log.Debug("数据库模块成功删除GSD分类引用列表");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功删除GSD分类引用列表");
                    })
                    .Request();
            log.Debug("删除完成");
        }
    }
}
