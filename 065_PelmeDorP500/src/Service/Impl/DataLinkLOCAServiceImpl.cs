/*
 * Creates one channel controller under a hub and sets up its resources in a fixed order. It looks
 * up the hub, builds a numbered name and description from the hub's existing controller list, and
 * stores the new record. It then allocates input and output memory groups and finally adds the
 * module groups. Each step needs an id produced by an earlier step, so the method returns at the
 * first failed step. The returned id is null or empty only when the hub lookup or the record
 * insert fails; a later failure still returns the stored record's id.
 */
using System;
using System.Text;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using CSS = Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 数据访问层通道控制器服务A，实现服务接口
    /// </summary>
    [AppService(Name = "DataLinkLOCAService", Type = typeof(IDataLinkLOCAService))]
    public class DataLinkLOCAServiceImpl: IDataLinkLOCAService
    {
        //日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        //事件服务端客户端
        [AppResource]
        public CSS.IEventServerClient ServerClient;

        //通道内存帮助器
        [AppResource("DataLinkLOCMemoryHelper")]
        public IDataLinkLOCMemoryHelper MemoryHelper;

        //通道组服务
        [AppResource("DataLinkChannelGroupService")]
        public IDataLinkChannelGroupService GroupService;

        /// <summary>
        /// 添加通道控制器
        /// </summary>
        /// <param name="addLOCParam">添加通道控制器时的参数</param>
        /// <param name="locJToken">通道控制器信息</param>
        /// <returns>通道控制器ID</returns>
        public string AddLOC(JToken addLOCParam, JToken locJToken)
        {
            log.Debug("添加通道控制器...");

            //用于存储通道控制器ID
            string locId = null;

            //通道集线器ID
            string hubId = addLOCParam.Value<string>("ParentId");
            // ParentName and ParentDescription may be absent or empty. They are then filled from
            // the hub record below, so a caller can pass only ParentId.
            string hubName = addLOCParam.Value<string>("ParentName");
            string hubDescription = addLOCParam.Value<string>("ParentDescription");

            //通道控制器类型，IO_MODULE表示IO模块，PLC表示PLC主模块，OPC表示OPC通道，MODMASTER表示Modbus主站，MODSLAVE表示Modbus从站
            string locType = locJToken.Value<string>("LOCType");

            //通道控制器类型名称
            string locTypeName = locJToken.Value<string>("LOCTypeName");

            //通讯协议, PGM表示第三方协议，BAS_PN_IO表示PROFINET_IO，BAS_MODBUS_TCP表示MODBUS_TCP
            string protocol = locJToken.Value<string>("Protocol");

            //参数
            string argument = locJToken.Value<string>("Argument");

            //开出量点数
            int doCount = locJToken.Value<int>("DOCount");

            //开入量点数
            int diCount = locJToken.Value<int>("DICount");

            //模出量点数
            int aoCount = locJToken.Value<int>("AOCount");

            //模入量点数
            int aiCount = locJToken.Value<int>("AICount");

            //模块列表
            JArray moduleList = locJToken["ModuleList"] as JArray;

            //调用数据库模块获取通道集线器
            log.Debug("调用数据库模块获取通道集线器");

            // Stays null unless the Success callback runs and the reply is a JToken, so the check
            // below treats a failed request and a reply of another type alike.
            JToken hubJToken = null;

            ServerClient.CreateRequest("/LOC/GetHub", hubId).Success((hubObject) =>
            {
                log.Debug("数据库模块成功获取通道集线器");

                hubJToken = hubObject as JToken;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取通道集线器");
            }).Request();

            if (hubJToken == null)
            {
                log.Error("无法获取通道集线器");

                log.Debug("添加完成");

                // locId is still null here, so callers see null when the hub cannot be read.
                return locId; 
            }

            //通道集线器名称
            if (string.IsNullOrEmpty(hubName)){ hubName = hubJToken.Value<string>("Name"); }

            //通道集线器描述
            if (string.IsNullOrEmpty(hubDescription)){ hubDescription = hubJToken.Value<string>("Description"); }

            #region 通道控制器名称，通道控制器描述
            //调用数据库模块获取通道控制器列表
            log.Debug("调用数据库模块获取通道控制器列表");

            // These defaults stand when the hub has no controllers yet or when every existing one
            // is extended. In both cases the new controller is non-extended with number 0.
            bool isExtend = false;
            JArray locListJArray = null;
            int number = 0;

            ServerClient.CreateRequest("/LOC/GetLOCList", hubId).Success((locListObject) =>
            {
                log.Debug("数据库模块成功获取通道控制器列表");

                locListJArray = locListObject as JArray;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取通道控制器列表");
            }).Request();

            //遍历通道控制器列表，如果存在非扩展的通道控制器，则新通道控制器为扩展的通道控制器
            if (locListJArray != null && locListJArray.Count > 0)
            {
                foreach(JToken existingLOCJToken in locListJArray)
                {
                    bool isExtend1 = existingLOCJToken.Value<bool>("IsExtend");
                    if (!isExtend1)
                    {
                        // The number is the count of all existing controllers, extended ones
                        // included. With three existing entries, one of them non-extended, number
                        // becomes 3 and the new controller is extended.
                        number = locListJArray.Count;
                        isExtend = true;
                        break;
                    }
                }
            }

            //拼凑名称
            StringBuilder stringBuilder1 = new StringBuilder();
            // Hub name "H1" and number 3 give "H1_LOC3"; an empty hub name gives just "LOC3".
            if (!string.IsNullOrEmpty(hubName))
            {
                stringBuilder1.Append(hubName);
                stringBuilder1.Append("_");
            }
            stringBuilder1.Append("LOC");
            stringBuilder1.Append(number.ToString());
            string locName = stringBuilder1.ToString();

            //拼凑描述
            StringBuilder stringBuilder2 = new StringBuilder();
            // Hub description "Line A", type name "IO" and number 3 give "Line A LOC IO(3)". A
            // null type name appends nothing, giving "Line A LOC (3)".
            if (!string.IsNullOrEmpty(hubDescription))
            {
                stringBuilder2.Append(hubDescription);
                stringBuilder2.Append(" ");
            }
            stringBuilder2.Append("LOC ");
            stringBuilder2.Append(locTypeName);
            stringBuilder2.Append("(");
            stringBuilder2.Append(number.ToString());
            stringBuilder2.Append(")");
            string locDescription = stringBuilder2.ToString();
            #endregion

            #region 数据库模块中添加通道控制器
            log.Debug("调用数据库模块添加通道控制器");

            // The record stores the derived name, the extension flag, and the number as
            // OrderNumber. The hub's own name and description serve only to build the name and
            // description.
            JToken locJToken1 = new JObject();
            locJToken1["ParentId"] = hubId;
            locJToken1["Name"] = locName;
            locJToken1["LOCType"] = locType;
            locJToken1["LOCTypeName"] = locTypeName;
            locJToken1["Protocol"] = protocol;
            locJToken1["Argument"] = argument;
            // An empty argument is stored as null.
            if (string.IsNullOrEmpty(argument)) { locJToken1["Argument"] = null; }
            locJToken1["IsExtend"] = isExtend;
            locJToken1["DOCount"] = doCount;
            locJToken1["DICount"] = diCount;
            locJToken1["AOCount"] = aoCount;
            locJToken1["AICount"] = aiCount;
            locJToken1["OrderNumber"] = number;
            locJToken1["Description"] = locDescription;

            ServerClient.CreateRequest("/LOC/AddLOC", locJToken1).Success((locIdObject) =>
            {
                log.Debug("数据库模块成功添加通道控制器");

                locId = locIdObject as string;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功添加通道控制器");
            }).Request();

            //如果添加通道控制器失败
            if (string.IsNullOrEmpty(locId))
            {
                // An empty reply counts as failure just like a null one. Returning here skips all
                // memory and group steps.
                log.Error("无法添加通道控制器");

                log.Debug("添加完成");

                return locId;
            }
            #endregion

            #region 为通道控制器分配内存分组
            //分配输入内存分组
            log.Debug("分配通道控制器的输入内存分组");

            JToken allocGroupIJToken = new JObject();
            allocGroupIJToken["HubId"] = hubId;
            allocGroupIJToken["LOCId"] = locId;
            allocGroupIJToken["StorageArea"] = "I";

            // The input area "I" is allocated first; its block id is later passed to the module
            // groups as ParentIMBlockId.
            string imBlockId = MemoryHelper.AllocGroup(allocGroupIJToken);

            //如果输入内存分组分配失败
            if (string.IsNullOrEmpty(imBlockId))
            {
                log.Error("无法分配通道控制器的输入内存分组");

                log.Debug("添加完成");

                // The record already exists at this point, so its id is returned even though no
                // memory was allocated for it.
                return locId;
            }

            //分配输出内存分组
            log.Debug("分配通道控制器的输出内存分组");

            JToken allocGroupQJToken = new JObject();
            allocGroupQJToken["HubId"] = hubId;
            allocGroupQJToken["LOCId"] = locId;
            allocGroupQJToken["StorageArea"] = "Q";

            string qmBlockId = MemoryHelper.AllocGroup(allocGroupQJToken);

            //如果输出内存分组分配失败
            if (string.IsNullOrEmpty(qmBlockId))
            {
                log.Error("无法分配通道控制器的输出内存分组");

                log.Debug("添加完成");

                // Returning here leaves the input group allocated and the record stored, and the
                // caller still receives the id.
                return locId;
            }
            #endregion

            #region 创建并添加数据类型
            //如果模块列表存在
            if (moduleList != null)
            {
                //如果模块列表不为空
                if (moduleList.Count >= 1)
                {
                    // Module groups need both block ids, so they are added only after both
                    // allocations succeed. A missing, non-array or empty ModuleList skips this
                    // step.
                    JToken groupListParam = new JObject();
                    groupListParam["ParentId"] = locId;
                    groupListParam["ParentName"] = locName;
                    groupListParam["ParentDescription"] = locDescription;
                    groupListParam["ParentIMBlockId"] = imBlockId;
                    groupListParam["ParentQMBlockId"] = qmBlockId;

                    // Nothing after this call depends on AddGroupList; the controller id is
                    // returned either way.
                    GroupService.AddGroupList(groupListParam,moduleList);
                }
            }
            #endregion

            log.Debug("添加完成");

            return locId;
        }
    }
}
