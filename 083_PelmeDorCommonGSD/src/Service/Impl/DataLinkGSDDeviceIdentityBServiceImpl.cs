/*
 * Removes the GSD device identity stored under a parent Id, together with the text references that
 * point at it. DeleteIdentityByParentId first fetches the identity by the parent Id. It then
 * deletes the references keyed by that identity's own Id through the reference service, and
 * finally deletes the identity by the same parent Id.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using System;
using NLog;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "DataLinkGSDDeviceIdentityBService", Type = typeof(IDataLinkGSDDeviceIdentityBService))]
    public class DataLinkGSDDeviceIdentityBServiceImpl : IDataLinkGSDDeviceIdentityBService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkGSDTextReferenceBService")]
        public IDataLinkGSDTextReferenceBService TextReferenceService;

        private static Logger log = LogManager.GetCurrentClassLogger();


        /// <summary>
        /// 删除GSD设备身份
        /// </summary>
        /// <param name="param">GSD设备信息父标识</param>
        public void DeleteIdentityByParentId(string param)
        {
            log.Debug("删除GSD设备身份...");

            log.Debug("调用数据库模块获取需要删除的GSD设备身份");

            // Set only by the Success callback; it stays null if the lookup fails or returns
            // something other than a JToken.
            JToken identityJToken = null;

            // The identity lookup must come first, because its Id is what the text references are
            // keyed by.
            ServerClient.CreateRequest("/GSD/Device/GetIdentityByParentId", param)
                .Success((identityObject) =>
                {
                    log.Debug("数据库模块成功获取需要删除的GSD设备身份");
                    identityJToken = identityObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的GSD设备身份");
                })
                .Request();

            // Without a fetched identity nothing is deleted, neither the references nor the
            // identity record; only the start and end are logged.
            if (identityJToken != null)
            {
                string identityId = identityJToken.Value<string>("Id");

                TextReferenceService.DeleteReferenceByParentId(identityId);

                log.Debug("调用数据库模块删除GSD设备身份");

                // This delete is keyed by the parent Id passed in, not by the identity Id read
                // above.
                ServerClient.CreateRequest("/GSD/Device/DeleteIdentityByParentId", param)
                    .Success((_) =>
                    {
                        log.Debug("数据库模块成功删除GSD设备身份");
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功删除GSD设备身份");
                    })
                    .Request();
            }

            log.Debug("删除完成");
        }
    }
}
