/*
 * Adds parameter references under a parent by sending one /Project/GSD/Parameter/AddReference
 * request per entry. AddReferenceList assigns order numbers and calls AddReference for each entry.
 * AddReference builds the request from the shared ParentId and GroupId plus the entry's
 * ParameterTarget and OrderNumber, and returns the id the server answers with.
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
    /// 数据链接项目的GSD参数引用A服务
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDParameterReferenceAService", Type = typeof(IDataLinkGSDParameterReferenceAService))]
    public class DataLinkGSDParameterReferenceAServiceImpl : IDataLinkGSDParameterReferenceAService
    {
        //日志对象
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// Null or empty input sends nothing.
        /// </summary>
        public void AddReferenceList(JToken addReferenceListParam, JArray referenceJArray)
        {
            log.Debug("添加项目的GSD参数引用列表...");

            if (referenceJArray == null)
            {
                goto Finish;
            }

            if (referenceJArray.Count < 1)
            {
                goto Finish;
            }

            // OrderNumber is written into each caller-owned entry in place, so afterwards the
            // entries read 0, 1, 2 and so on. The ids AddReference returns are discarded here.
            int orderNumber = 0;
            foreach (JToken referenceJToken in referenceJArray)
            {
                referenceJToken["OrderNumber"] = orderNumber;
                orderNumber += 1;

                //添加一个项目的GSD参数引用
                AddReference(addReferenceListParam, referenceJToken);
            }

        Finish:
            log.Debug("添加完成");
        }

        public string AddReference(JToken addReferenceParam, JToken referenceJToken)
        {
            log.Debug("添加项目的GSD参数引用...");

            string parentId = addReferenceParam.Value<string>("ParentId");
            string groupId = addReferenceParam.Value<string>("GroupId");

            string parameterTarget = referenceJToken.Value<string>("ParameterTarget");
            int orderNumber = referenceJToken.Value<int>("OrderNumber");

            log.Debug("调用数据库模块添加项目的GSD参数引用");

            // referenceId is set only by the Success callback and only when the result is a
            // string; otherwise it stays null.
            string referenceId = null;
            JToken param = new JObject();

            param["ParentId"] = parentId;
            param["GroupId"] = groupId;

            param["ParameterTarget"] = parameterTarget;
            param["OrderNumber"] = orderNumber;

            ServerClient.CreateRequest("/Project/GSD/Parameter/AddReference", param)
                .Success(referenceIdObject =>
                {
                    log.Debug("数据库模块成功添加项目的GSD参数引用");

                    referenceId = referenceIdObject as string;
                }).Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加项目的GSD参数引用");
                }).Request();

            // A null or empty id is logged as an error but is still returned, so callers must
            // check for null themselves.
            if (string.IsNullOrEmpty(referenceId))
            {
                log.Error("无法添加项目的GSD参数引用");
            }

            log.Debug("添加完成");

            return referenceId;
        }
    }
}
