/*
 * Stores one GSD device identity through the event server and, when it names an info text, links
 * that text to the new identity. AddIdentity copies ParentId from the add parameters and VendorId,
 * DeviceId, InfoTextId and VendorName from the identity JSON into one request. It reads the new
 * identity's Id back from the Success callback, and only then calls the text reference service,
 * because the reference needs that Id as its parent.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using System;
using NLog;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "DataLinkGSDDeviceIdentityAService", Type = typeof(IDataLinkGSDDeviceIdentityAService))]
    public class DataLinkGSDDeviceIdentityAServiceImpl : IDataLinkGSDDeviceIdentityAService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Resolved by name; it receives the reference built from the new identity Id, the file Id
        /// and the info text Id.
        /// </summary>
        [AppResource("DataLinkGSDTextReferenceAService")]
        public IDataLinkGSDTextReferenceAService TextReferenceService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 添加GSD设备身份
        /// </summary>
        /// <param name="addIdentityParam">添加GSD设备身份参数（JSON数据）</param>
        /// <param name="identityJToken">GSD设备身份（JSON数据）</param>
        public void AddIdentity(JToken addIdentityParam, JToken identityJToken)
        {
            log.Debug("添加GSD设备身份...");

            string parentId = addIdentityParam.Value<string>("ParentId");
            // FileId is not sent with the identity itself; it is only passed on to the text
            // reference.
            string fileId = addIdentityParam.Value<string>("FileId");

            string vendorId = identityJToken.Value<string>("VendorId");
            string deviceId = identityJToken.Value<string>("DeviceId");
            string infoTextId = identityJToken.Value<string>("InfoTextId");
            string vendorName = identityJToken.Value<string>("VendorName");

            log.Debug("调用数据库模块添加GSD设备身份");

            // Stays null unless the Success callback below sets it, so a failed request or a
            // non-string result ends in the error branch.
            string identityId = null;

            JToken dataJToken = new JObject();
            dataJToken["ParentId"] = parentId;
            dataJToken["VendorId"] = vendorId;
            dataJToken["DeviceId"] = deviceId;
            dataJToken["InfoTextId"] = infoTextId;
            dataJToken["VendorName"] = vendorName;

            ServerClient.CreateRequest("/GSD/Device/AddIdentity", dataJToken)
                .Success((identityObject) =>
                {
                    log.Debug("数据库模块成功添加GSD设备身份");
                    identityId = identityObject as string;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加GSD设备身份");
                })
                .Request();

            if (string.IsNullOrEmpty(identityId))
            {
                log.Error("无法获取新添加的GSD设备身份的ID");
            }
            else if (!string.IsNullOrEmpty(infoTextId))
            {
                // Reached only when an Id came back and InfoTextId is non-empty; an identity
                // without an info text gets no reference.
                JToken referenceParam = new JObject();
                referenceParam["ParentId"] = identityId;
                referenceParam["FileId"] = fileId;
                referenceParam["TextId"] = infoTextId;
                TextReferenceService.AddReference(referenceParam);
            }

            log.Debug("添加完成");
        }
    }
}
