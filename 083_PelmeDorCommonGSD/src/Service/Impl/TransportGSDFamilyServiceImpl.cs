/*
 * Fetches the GSD family record for a parent id from the database module over the event bus and
 * returns it. The result is null when the request fails or the reply is not a JToken, and no
 * further check is made, so callers must handle null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Service.Impl {
    [AppService(Name = "TransportGSDFamilyService", Type = typeof(ITransportGSDFamilyService))]
    public class TransportGSDFamilyServiceImpl : ITransportGSDFamilyService {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetFamilyByParentId(string param) {
            log.Debug("获取GSD族...");
            JToken familyJToken = null;

            log.Debug("调用数据库模块获取GSD族");
            ServerClient.CreateRequest("/GSD/GetFamilyByParentId", param).Success(familyObject => {
                log.Debug("数据库模块成功获取GSD族");
                familyJToken = familyObject as JToken;
            }).Error(ex => {
                log.Error(ex, "数据库模块未能成功获取GSD族");
            }).Request();

            log.Debug("获取完成");
            return familyJToken;
        }
    }
}
