/*
 * Adds, updates and deletes extension modules, each through the group service inside its own
 * database transaction. AddModuleByName first asks a hardware endpoint for the module by name,
 * wraps the reply with the parent fields, and passes it to AddModule. Unlike the channel list
 * update, these methods roll back and log on failure but do not rethrow. A failed add returns
 * null, and a failed update or delete returns normally.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Mimevan.Tools.CSS.Local;
namespace PelmeDor.P700.Service.Impl
{
    [AppService(Names = new string[1] { "ChannelGroupBusinessService" }, Types = new Type[1] { typeof(IChannelGroupBusinessService) })]
    public class ChannelGroupBusinessServiceImpl : IChannelGroupBusinessService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("DataLinkChannelGroupService")]
        public IDataLinkChannelGroupService GroupService;
        public virtual string AddModuleByName(JToken param)
        {
            log.Debug("添加扩展模块...");
            string id = null;
            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");
            string moduleName = param.Value<string>("ModuleName");
            log.Debug("调用硬件模块获取扩展模块");
            JToken moduleJToken = null;
            // The success callback fills moduleJToken, which is read right after Request()
            // returns. If the callback has not run by then, or the reply is not a JToken (the `as`
            // cast gives null), nothing is added and null is returned.
            ServerClient.CreateRequest("/Hardware/ChannelGroup/GetGroupByName", moduleName).Success(delegate (object moduleObject)
            {
                log.Debug("硬件模块成功获取扩展模块");
                moduleJToken = (moduleObject as JToken);
            }).Error(delegate (Exception ex)
            {
                // The hardware failure is wrapped with the original exception kept as the inner
                // exception.
                throw new Exception("硬件模块未能成功获取扩展模块", ex);
            })
                .Request();
            if (moduleJToken != null)
            {
                // Builds the layout AddModule reads: the three parent strings at top level and the
                // fetched module under "Module".
                JToken moduleParam = new JObject();
                moduleParam["ParentId"] = parentId;
                moduleParam["ParentName"] = parentName;
                moduleParam["ParentDescription"] = parentDescription;
                moduleParam["Module"] = moduleJToken;
                id = AddModule(moduleParam);
            }
            log.Debug("添加完成");
            return id;
        }

        public string AddModule(JToken param)
        {
            log.Debug("添加扩展模块...");
            string id = null;
            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");
            JToken module = param["Module"];
            // Parent fields are copied into a fresh object, and the module token is passed
            // unchanged as a separate argument. A key missing from param becomes a null value
            // here, because Value<string> returns null for absent keys.
            JToken parent = new JObject();
            parent["ParentId"] = parentId;
            parent["ParentName"] = parentName;
            parent["ParentDescription"] = parentDescription;
            SqlSession.BeginTransaction();
            try
            {
                // The id from the group service is returned only after a successful commit; a
                // failed add leaves it null.
                id = GroupService.AddModule(parent, module);
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法添加扩展模块");
            }
            log.Debug("添加完成");
            return id;
        }
  
        public void UpdateModule(JToken param)
        {
            log.Debug("修改扩展模块...");
            SqlSession.BeginTransaction();
            try
            {
                GroupService.UpdateModule(param);
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法修改扩展模块");
            }
            log.Debug("修改完成");
        }

        public void DeleteModule(string param)
        {
            log.Debug("删除扩展模块...");
            SqlSession.BeginTransaction();
            try
            {
                GroupService.DeleteModule(param);
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法删除扩展模块");
            }
            log.Debug("删除完成");
        }
    }
}
