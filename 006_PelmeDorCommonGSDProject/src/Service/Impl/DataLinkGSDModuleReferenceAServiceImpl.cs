/*
 * Stores the modules that a GSD entry references, each with its allowed, used and fixed slot
 * values. AddReferenceList numbers the references by position and hands each one to AddReference.
 * AddReference sends ParentId and FileId from the shared parameter, together with the reference's
 * own fields, in one /Project/GSD/Module/AddReference request. Failures are only logged, and
 * nothing is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 定义实现GSD模块引用数据交互相关的方法的类
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDModuleReferenceAService", Type = typeof(IDataLinkGSDModuleReferenceAService))]
    public class DataLinkGSDModuleReferenceAServiceImpl : IDataLinkGSDModuleReferenceAService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public void AddReferenceList(JToken addReferenceListParam, JArray referenceJArray)
        {
            log.Debug("添加项目的GSD模块引用列表...");
            // A null or empty array adds nothing.
            if (referenceJArray != null && referenceJArray.Count > 0)
            {
                int orderNumber = 0;
                foreach (JToken referenceJToken in referenceJArray)
                {
                    // This overwrites OrderNumber on the caller's token. A list of two references
                    // ends up with 0 and 1, in input order.
                    referenceJToken["OrderNumber"] = orderNumber;
                    ++orderNumber;
                    AddReference(addReferenceListParam, referenceJToken);
                }
            }
            log.Debug("添加完成");
        }

        public void AddReference(JToken addReferenceParam, JToken referenceJToken)
        {
            log.Debug("添加项目的GSD模块引用...");
            string parentId = addReferenceParam.Value<string>("ParentId");
            string fileId = addReferenceParam.Value<string>("FileId");
            string moduleItemTarget = referenceJToken.Value<string>("ModuleItemTarget");
            // The slot fields are read as strings and passed through unchanged, with no parsing
            // here.
            string allowedInSlots = referenceJToken.Value<string>("AllowedInSlots");
            string usedInSlots = referenceJToken.Value<string>("UsedInSlots");
            string fixedInSlots = referenceJToken.Value<string>("FixedInSlots");
            // A missing OrderNumber reads as 0 when AddReference is called directly.
            int orderNumber = referenceJToken.Value<int>("OrderNumber");
            log.Debug("调用数据库模块添加GSD模块引用");
            JToken realReferenceJToken = new JObject();
            realReferenceJToken["ParentId"] = parentId;
            // Unlike the module record, the reference record stores FileId.
            realReferenceJToken["FileId"] = fileId;
            realReferenceJToken["ModuleItemTarget"] = moduleItemTarget;
            realReferenceJToken["AllowedInSlots"] = allowedInSlots;
            realReferenceJToken["UsedInSlots"] = usedInSlots;
            realReferenceJToken["FixedInSlots"] = fixedInSlots;
            realReferenceJToken["OrderNumber"] = orderNumber;
            ServerClient
            .CreateRequest("/Project/GSD/Module/AddReference", realReferenceJToken)
            .Success(_ =>
            {
                log.Debug("数据库模块成功添加GSD模块引用");
            })
            .Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功添加GSD模块引用");
            })
            .Request();
            log.Debug("添加完成");
        }
    }
}
