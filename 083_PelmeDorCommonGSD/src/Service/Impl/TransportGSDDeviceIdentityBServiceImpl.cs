/*
 * Finds the device identity that belongs to a given parent id. GetIdentityByParentId sends the id
 * string to "/GSD/Device/GetIdentityByParentId". If the Success callback delivers a JToken, the
 * method passes it to the identity service, which adds its Info text. It returns null when the
 * request fails or returns no JToken.
 */
using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.Common.GSD.Service;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "TransportGSDDeviceIdentityBService", Type = typeof(ITransportGSDDeviceIdentityBService))]
    public class TransportGSDDeviceIdentityBServiceImpl : ITransportGSDDeviceIdentityBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransportGSDDeviceIdentityAService")]
        public ITransportGSDDeviceIdentityAService IdentityService;

        public JToken GetIdentityByParentId(string param)
        {
            log.Debug("获取GSD设备身份...");
            var identityJToken = null as JToken;
            {
                log.Debug("调用数据库模块获取GSD设备身份");
                // Holds the raw record from the request, while identityJToken holds the enriched
                // copy. Only the enriched copy is returned, so the raw record is never handed out
                // without its Info step.
                var identityJObject = null as JToken;
                ServerClient.CreateRequest("/GSD/Device/GetIdentityByParentId", param).
                    Success(delegate (dynamic identityObject)
                    {
                        log.Debug("数据库模块成功获取GSD设备身份");
                        identityJObject = identityObject as JToken;
                    }).
                    Error(delegate (System.Exception ex)
                    {
                        log.Error(ex, "数据库模块未能成功获取GSD设备身份");
                    }).
                    Request();
                if (identityJObject != null)
                    identityJToken = IdentityService.GetIdentity(identityJObject);
            }
            log.Debug("获取完成");
            return identityJToken;
        }
    }
}
