/*
 * Creates, removes and refreshes DP expansion-module packs, the level above the modules handled by
 * ChannelGroupService. AddPack stores a pack record, then fetches the modules of the pack template
 * and adds them under the new pack id, passing the caller's parent context through. DeletePack
 * removes the pack's modules through ChannelGroupService before deleting the pack record.
 * FlushPack updates the pack description, then refreshes the pack's modules with the same
 * parameters it received; the list methods loop over the single-pack methods in array order.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// DP扩展模块分组列表服务接口的实现
    /// </summary>
    [AppService(Names = new string[] { "DataLinkDPChannelPackService" }, Types = new Type[] { typeof(IDataLinkDPChannelPackService) })]
    public class DataLinkDPChannelPackServiceImpl : IDataLinkDPChannelPackService
    {
        #region 日志

        /// <summary>日志</summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #endregion

        #region 资源

        /// <summary>事件服务器客户端</summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>DP扩展模块列表服务</summary>
        [AppResource("DataLinkDPChannelGroupService")]
        public IDataLinkDPChannelGroupService ChannelGroupService;

        #endregion

        #region 方法

        /// <summary>
        /// 添加DP扩展模块分组列表
        /// </summary>
        /// <param name="addPackListParam">添加DP扩展模块分组列表的参数</param>
        /// <param name="packJArray">DP扩展模块分组列表</param>
        public void AddPackList(JToken addPackListParam, JArray packJArray)
        {
            log.Debug("添加DP扩展模块分组列表...");

            //逐个添加DP扩展模块分组
            foreach (var packJToken in packJArray)
            {
                AddPack(addPackListParam, packJToken);
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加DP扩展模块分组
        /// </summary>
        /// <param name="addPackParam">添加DP扩展模块分组的参数</param>
        /// <param name="packJToken">DP扩展模块分组对象</param>
        public string AddPack(JToken addPackParam, JToken packJToken)
        {
            log.Debug("添加DP扩展模块分组...");

            //获取父级Id
            var parentId = addPackParam.Value<string>("ParentId");
            //获取通讯设备类型
            var deviceType = addPackParam.Value<string>("DeviceType");
            //获取父级映像区块Id
            var parentIMBlockId = addPackParam.Value<string>("ParentIMBlockId");
            //获取父级过程映像区块Id
            var parentQMBlockId = addPackParam.Value<string>("ParentQMBlockId");
            //获取父级全局变量分组名
            var parentGGroupName = addPackParam.Value<string>("ParentGGroupName");
            //获取父级全局变量变量名
            var parentGVariableName = addPackParam.Value<string>("ParentGVariableName");
            //获取父级描述
            var parentDescription = addPackParam.Value<string>("ParentDescription");

            //获取Id
            var id = packJToken.Value<string>("Id");
            //获取名
            var name = packJToken.Value<string>("Name");
            //获取类型
            var moduleType = packJToken.Value<string>("ModuleType");
            //获取类型名
            var moduleTypeName = packJToken.Value<string>("ModuleTypeName");
            //获取位置
            var position = packJToken.Value<string>("Position");
            //获取IO类型
            var ioType = packJToken.Value<string>("IOType");
            //获取输出地址
            var outputAddress = packJToken.Value<ulong>("OutputAddress");
            //获取输入地址
            var inputAddress = packJToken.Value<ulong>("InputAddress");
            //获取顺序号
            var orderNumber = packJToken.Value<int>("OrderNumber");

            //设置描述
            string description = parentDescription + " Group(" + position + ")";

            //调用数据库模块添加DP扩展模块分组
            log.Debug("调用数据库模块添加DP扩展模块分组");
            // packId stays null if /DP/AddPack fails, and then no modules are added below it.
            string packId = null;
            // Example: ParentDescription Line1 and Position 3 give the pack description Line1
            // Group(3).
            var addPackParamJToken = new JObject();

            addPackParamJToken["ParentId"] = parentId;
            addPackParamJToken["Name"] = name;
            addPackParamJToken["ModuleType"] = moduleType;
            addPackParamJToken["ModuleTypeName"] = moduleTypeName;
            // int.Parse throws on a null or non-numeric position before any request is sent, so no
            // pack is created.
            addPackParamJToken["Position"] = int.Parse(position);
            addPackParamJToken["IOType"] = ioType;
            addPackParamJToken["OutputAddress"] = outputAddress;
            addPackParamJToken["InputAddress"] = inputAddress;
            addPackParamJToken["OrderNumber"] = orderNumber;
            addPackParamJToken["Description"] = description;
            // Unlike AddGroup, errors here are logged rather than rethrown, so AddPack returns
            // normally, with a null result.
            ServerClient.CreateRequest("/DP/AddPack", addPackParamJToken)
                .Success(groupIdObject =>
                {
                    log.Debug("数据库模块成功添加DP扩展模块分组");
                    packId = groupIdObject as string;
                })
                .Error(ex => 
                {
                    log.Error(ex, "数据库模块未能成功添加DP扩展模块分组");
                })
                .Request();

            //调用数据库模块获取DP扩展模块列表
            log.Debug("调用数据库模块获取DP扩展模块列表");
            JArray moduleJArray = null;
            // The pack's template id selects the template module list; each returned module token
            // carries the template Id that AddGroup then uses to fetch its channels.
            ServerClient.CreateRequest("/DP/Template/GetGroupList", id)
                .Success(moduleListObject => 
                {
                    log.Debug("数据库模块成功获取DP扩展模块列表");
                    moduleJArray = moduleListObject as JArray;
                })
                .Error(ex => 
                {
                    log.Error(ex, "数据库模块未能成功获取DP扩展模块列表");
                })
                .Request();

            //如果DP扩展模块列表不为空,则添加DP扩展模块列表
            if (packId != null && moduleJArray != null && moduleJArray.Count > 0)
            {
                var addGroupListParam = new JObject();

                // Only ParentId changes to the new pack id; device type, block ids, names and
                // parent description pass through unchanged, so module descriptions read Line1
                // IO(2) rather than Line1 Group(3) IO(2).
                addGroupListParam["ParentId"] = packId;
                addGroupListParam["DeviceType"] = deviceType;

                addGroupListParam["ParentIMBlockId"] = parentIMBlockId;
                addGroupListParam["ParentQMBlockId"] = parentQMBlockId;

                addGroupListParam["ParentGGroupName"] = parentGGroupName;
                addGroupListParam["ParentGVariableName"] = parentGVariableName;
                addGroupListParam["ParentDescription"] = parentDescription;

                ChannelGroupService.AddGroupList(addGroupListParam, moduleJArray);
            }

            log.Debug("添加完成");
            // Returns the new pack id, or null when the add failed or did not return a string.
            return packId;
        }

        /// <summary>
        /// 删除DP扩展模块分组列表
        /// </summary>
        /// <param name="param">删除DP扩展模块分组列表的参数</param>
        public void DeletePackList(string param)
        {
            log.Debug("删除DP扩展模块分组列表...");

            //调用数据库模块获取需要删除的DP扩展模块分组列表
            log.Debug("调用数据库模块获取需要删除的DP扩展模块分组列表");
            JArray packJArray = null;
            // An error fetching the list is only logged; packJArray then stays null and nothing is
            // deleted.
            ServerClient.CreateRequest("/DP/GetPackList", param)
                .Success(groupListObject => 
                {
                    log.Debug("数据库模块成功获取需要删除的DP扩展模块分组列表");
                    packJArray = groupListObject as JArray;
                })
                .Error(ex => 
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的DP扩展模块分组列表");
                })
                .Request();

            //如果DP扩展模块分组列表不为空顺删除扩展模块分组
            if (packJArray != null && packJArray.Count > 0)
            {
                foreach (var packJToken in packJArray)
                {
                    DeletePack(packJToken);
                }
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除DP扩展模块分组
        /// </summary>
        /// <param name="param">删除DP扩展模块分组的参数</param>
        public void DeletePack(JToken param)
        {
            log.Debug("删除DP扩展模块分组...");

            //获取Id
            var packId = param.Value<string>("Id");

            //调用DP扩展模块服务删除DP扩展模块列表
            ChannelGroupService.DeleteGroupList(packId);

            //调用数据库模块删除DP扩展模块分组
            log.Debug("调用数据库模块删除DP扩展模块分组");
            // The pack record is deleted only after DeleteGroupList has removed its modules; if
            // that call throws, this request is never made.
            ServerClient.CreateRequest("/DP/DeletePack", packId)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除DP扩展模块分组");
                })
                .Error(ex => 
                {
                    // A failed pack delete is only logged, after its modules are already gone.
                    log.Error(ex, "数据库模块未能成功删除DP扩展模块分组");
                })
                .Request();

            log.Debug("删除完成");
        }

        /// <summary>
        /// 刷新DP扩展模块分组列表
        /// </summary>
        /// <param name="flushPackListParam">刷新DP扩展模块列表的参数</param>
        /// <param name="packJArray">DP扩展模块分组列表</param>
        public void FlushPackList(JToken flushPackListParam, JArray packJArray)
        {
            log.Debug("刷新DP扩展模块分组列表...");

            //逐个刷新DP扩展模块分组
            foreach (var packJToken in packJArray)
            {
                FlushPack(flushPackListParam, packJToken);
            }

            log.Debug("刷新完成");
        }

        /// <summary>
        /// 刷新DP扩展模块分组
        /// </summary>
        /// <param name="flushPackParam">刷新DP扩展模块分组的参数</param>
        /// <param name="packJToken">DP扩展模块分组对象</param>
        public void FlushPack(JToken flushPackParam, JToken packJToken)
        {
            log.Debug("刷新DP扩展模块分组...");

            //获取父级描述
            var parentDescription = flushPackParam.Value<string>("ParentDescription");

            //获取Id
            var id = packJToken.Value<string>("Id");
            //获取位置
            var position = packJToken.Value<string>("Position");

            //设置描述
            string description = parentDescription + " Group(" + position + ")";

            //调用数据库模块修改DP扩展模块分组
            log.Debug("调用数据库模块修改DP扩展模块分组");
            var updatePackParamJToken = new JObject();
            // Only the description is updated; name and position stay as stored.
            updatePackParamJToken["PackId"] = id;
            updatePackParamJToken["Description"] = description;
            ServerClient.CreateRequest("/DP/UpdatePack", updatePackParamJToken)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功修改DP扩展模块分组");
                })
                .Error(ex => 
                {
                    // Update errors are only logged, so the module refresh below still runs.
                    log.Error(ex, "数据库模块未能成功修改DP扩展模块分组");
                })
                .Request();

            //调用数据库模块获取需要刷新的DP扩展模块列表
            log.Debug("调用数据库模块获取需要刷新的DP扩展模块列表");
            JArray moduleJArray = null;
            // The modules stored under the pack are listed by pack id, unlike AddPack, which reads
            // the template list.
            ServerClient.CreateRequest("/DP/GetGroupList", id)
                .Success(moduleListObject => 
                {
                    log.Debug("数据库模块成功获取需要刷新的DP扩展模块列表");
                    moduleJArray = moduleListObject as JArray;
                })
                .Error(ex => 
                {
                    log.Error(ex, "数据库模块未能成功获取需要刷新的DP扩展模块列表");
                })
                .Request();

            //如果DP扩展模块列表不为空,则刷新DP扩展模块列表
            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                // flushPackParam is passed on unchanged, so the modules rebuild their names and
                // descriptions from the pack's parent values, as AddPack does.
                ChannelGroupService.FlushGroupList(flushPackParam, moduleJArray);
            }

            log.Debug("刷新完成");
        }

        #endregion
    }
}
