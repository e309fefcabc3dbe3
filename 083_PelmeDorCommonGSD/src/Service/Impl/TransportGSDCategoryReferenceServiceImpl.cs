/*
 * Fetches one category reference record from the database module. GetReferenceByCategory forwards
 * param unchanged to "/GSD/Category/GetReferenceByCategory" and returns the JToken delivered to
 * the Success callback. If the request errors or the result is not a JToken, the method returns
 * null.
 */
using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.Common.GSD.Service;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "TransportGSDCategoryReferenceService", Type = typeof(ITransportGSDCategoryReferenceService))]
    public class TransportGSDCategoryReferenceServiceImpl : ITransportGSDCategoryReferenceService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetReferenceByCategory(JToken param)
        {
            log.Debug("获取GSD分类引用...");
            // Set only inside the Success callback.
            var referenceJToken = null as JToken;
            log.Debug("调用数据库模块获取GSD分类引用");
            ServerClient.CreateRequest("/GSD/Category/GetReferenceByCategory", param).
                Success(delegate (dynamic referenceObject)
                {
                    log.Debug("数据库模块成功获取GSD分类引用");
                    referenceJToken = referenceObject as JToken;
                }).
                Error(delegate (System.Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取GSD分类引用");
                }).
                Request();
            log.Debug("获取完成");
            // TransportGSDCategoryBService treats a null here as "no reference" and returns null
            // itself.
            return referenceJToken;
        }
    }
}
