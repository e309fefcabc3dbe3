/*
 * Adds menu references under a menu by sending one /Project/GSD/Menu/AddReference request per
 * entry. AddReferenceList numbers the entries and passes each one to AddReference with the shared
 * ParentId and GroupId. AddReference copies those ids, plus the entry's MenuTarget and
 * OrderNumber, into a fresh request object.
 */
using System;
using System.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 数据链接项目的GSD菜单引用A服务
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDMenuReferenceAService", Type = typeof(IDataLinkGSDMenuReferenceAService))]
    public class DataLinkGSDMenuReferenceAServiceImpl : IDataLinkGSDMenuReferenceAService
    {
        //日志对象
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// Null or empty input sends no requests.
        /// </summary>
        public void AddReferenceList(JToken addReferenceListParam, JArray referenceJArray)
        {
            log.Debug("添加项目的GSD菜单引用列表...");

            if (referenceJArray == null)
            {
                goto Finish;
            }

            if (referenceJArray.Count < 1)
            {
                goto Finish;
            }

            int orderNumber = 0;

            // Each entry's OrderNumber is overwritten in place with its position, starting at 0.
            foreach (JToken referenceJToken in referenceJArray)
            {
                referenceJToken["OrderNumber"] = orderNumber;
                orderNumber += 1;

                //添加一个项目的GSD菜单引用
                AddReference(addReferenceListParam, referenceJToken);
            }

        Finish:
            log.Debug("添加完成");
        }

        public void AddReference(JToken addReferenceParam, JToken referenceJToken)
        {
            log.Debug("添加项目的GSD菜单引用...");

            // Only ParentId and GroupId are read from the shared parameter, and only MenuTarget
            // and OrderNumber from the entry. Any other fields of the entry are not sent.
            string parentId = addReferenceParam.Value<string>("ParentId");
            string groupId = addReferenceParam.Value<string>("GroupId");

            
            string menuTarget = referenceJToken.Value<string>("MenuTarget");
            int orderNumber = referenceJToken.Value<int>("OrderNumber");

            log.Debug("调用数据库模块添加项目的GSD菜单引用");

            JToken param = new JObject();
            param["ParentId"] = parentId;
            param["GroupId"] = groupId;

            param["MenuTarget"] = menuTarget;
            param["OrderNumber"] = orderNumber;

            // The request result is ignored and a failure is only logged, so the caller cannot
            // tell whether the reference was stored.
            ServerClient.CreateRequest("/Project/GSD/Menu/AddReference", param)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功添加项目的GSD菜单引用");
                }).Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加项目的GSD菜单引用");
                }).Request();

            log.Debug("添加完成");
        }
    }
}
