/*
 * Stores the family section of a GSD file through the event server under the given parent Id.
 * AddFamily sends ParentId with the MainFamily and ProductFamily strings from the family JSON and
 * checks that an Id came back.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using System;
using NLog;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "DataLinkGSDFamilyAService", Type = typeof(IDataLinkGSDFamilyAService))]
    public class DataLinkGSDFamilyAServiceImpl : IDataLinkGSDFamilyAService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 添加GSD族
        /// </summary>
        /// <param name="addFamilyParam">添加GSD族参数（JSON数据）</param>
        /// <param name="familyJToken">GSD族（JSON数据）</param>
        public void AddFamily(JToken addFamilyParam, JToken familyJToken)
        {
            log.Debug("添加GSD族...");

            // A key missing from either JSON object reads as null here and is sent as a null
            // value.
            string parentId = addFamilyParam.Value<string>("ParentId");

            string mainFamily = familyJToken.Value<string>("MainFamily");
            string productFamily = familyJToken.Value<string>("ProductFamily");

            log.Debug("调用数据库模块添加GSD族");

            // Used only to detect failure: an empty or missing Id is logged as an error, nothing
            // is rolled back and the Id is not returned to the caller.
            string familyId = null;

            JToken dataJToken = new JObject();
            dataJToken["ParentId"] = parentId;
            dataJToken["MainFamily"] = mainFamily;
            dataJToken["ProductFamily"] = productFamily;

            ServerClient.CreateRequest("/GSD/AddFamily", dataJToken)
                .Success((familyObject) =>
                {
                    log.Debug("数据库模块成功添加GSD族");
                    familyId = familyObject as string;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加GSD族");
                })
                .Request();

            if (string.IsNullOrEmpty(familyId))
            {
                log.Error("无法获取新添加的GSD族的ID");
            }

            log.Debug("添加完成");
        }
    }
}
