/*
 * Forwards a request to add a GSD category reference to the database module through the event
 * server client and returns the id it replies with.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "DataLinkGSDCategoryReferenceAService", Type = typeof(IDataLinkGSDCategoryReferenceAService))]
    public class DataLinkGSDCategoryReferenceAServiceImpl : IDataLinkGSDCategoryReferenceAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;


        /// <summary>
        /// Returns null when the request fails, since the Error callback only logs, or when the
        /// reply is not a string; the return relies on Request() having run a callback before it
        /// returns.
        /// </summary>
        public string AddReference(JToken param)
        {
            log.Debug("添加GSD分类引用...");
            string referenceId = null;
            log.Debug("调用数据库模块添加GSD分类引用");
            ServerClient.CreateRequest("/GSD/Category/AddReference", param)
                    .Success(referenceIdObject =>
                    {
                        log.Debug("数据库模块成功添加GSD分类引用");
                        referenceId = referenceIdObject as string;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功添加GSD分类引用" );
                    })
                    .Request();
            log.Debug("添加完成");
            return referenceId;
        }

    }
}
