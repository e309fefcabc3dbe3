/*
 * Adds a resource in two steps: first the metadata record through the B service, which yields a
 * new id, then the bytes file through the A service under that id. The order matters because the
 * file name is the id returned by the first step.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "BinaryResourceCAService", Type = typeof(IBinaryResourceCAService))]
    public class BinaryResourceCAServiceImpl : IBinaryResourceCAService {

        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("BinaryResourceAAService")]
        public IBinaryResourceAAService ResourceAService;

        [AppResource("BinaryResourceBAService")]
        public IBinaryResourceBAService ResourceBService;

        public void AddResource(JToken param) {
            log.Debug("添加二进制资源...");
            if (null != param) {
                String parentId = param.Value<String>("ParentId");
                // A request without ParentId does nothing, so the bytes in Data are never stored
                // without a parent.
                if (!string.IsNullOrEmpty(parentId)) {
                    String category = param.Value<String>("Category");
                    String description = param.Value<String>("Description");
                    JArray dataJArray = param["Data"] as JArray;
                    // Only ParentId, Category and Description are copied, so the byte array in
                    // Data is not sent with the metadata.
                    JToken dataParam = new JObject();
                    dataParam["ParentId"] = parentId;
                    dataParam["Category"] = category;
                    dataParam["Description"] = description;
                    String resourceId = ResourceBService.AddResource(dataParam);
                    // When no id came back, no file is written.
                    if (!string.IsNullOrEmpty(resourceId)) {
                        ResourceAService.AddResource(resourceId, dataJArray);
                    }
                }
            }
            log.Debug("添加完成");
        }
    }
}
