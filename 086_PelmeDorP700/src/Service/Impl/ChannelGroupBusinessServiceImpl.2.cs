/*
 * Adds, updates and deletes extension modules by sending requests to the database module through
 * the injected ServerClient. AddModuleByName looks up the named module's port data and allocates a
 * group-based memory pointer in the matching storage area. It then fills in fixed fields and the
 * address field matching the module type, inserts the group and returns its new Id. AddModule
 * inserts the entry as given, and UpdateModule and DeleteModule each forward a single request.
 * GetHardwareVersion reads the stored hardware version and is not called by the other methods.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// P700智能IOC模块服务
    /// </summary>
    [AppService(
        Names = new string[] { "ChannelGroupBusinessService" },
        Types = new Type[] { typeof(IChannelGroupBusinessService) }
    )]
    public class ChannelGroupBusinessServiceImpl : IChannelGroupBusinessService
    {
        /// <summary>
        /// 通信客户端，连接至数据库控制器
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        // 日志记录器
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取硬件配置文件版本号
        /// </summary>
        /// <returns></returns>
        public string GetHardwareVersion()
        {
            log.Debug("调用数据库模块获取资源配置信息扩展");
            // Sent with no parameter. If the reply is missing or not a JToken, the method returns
            // null.
            JToken resourceInfoExtendJToken = null;
            ServerClient.CreateRequest("/Resource/Extend/GetInfo", null)
                .Success((resourceInfoExtendObject) =>
                {
                    log.Debug("数据库模块成功获取资源配置信息扩展");
                    resourceInfoExtendJToken = resourceInfoExtendObject as JToken;
                })
                .Error((ex) =>
                {
                    throw new Exception("数据库模块未能成功获取资源配置信息扩展", ex);
                })
                .Request();

            string hardware_version = null;
            if (resourceInfoExtendJToken != null)
            {
                hardware_version = resourceInfoExtendJToken.Value<string>("HardwareVersion");
            }
            return hardware_version;
        }

        /// <summary>
        /// 添加智能IOC模块（可带通道）
        /// </summary>
        /// <param name="param">智能IOC模块</param>
        /// <returns>新增智能IOC模块标识</returns>
        public virtual string AddModuleByName(JToken param)
        {
            log.Debug("获取智能IOC模块业务数据：模块名称");
            string moduleName = param.Value<string>("Name");
            // The storage area defaults to I. AI and DI keep I, while AO and DO switch it to Q.
            // AIORDI, a null category and any other value all stay I.
            string areaType = "I";
            // 如果mtype是DO，那么静态模块的IW由0变为1
            string category = param.Value<string>("Category");
            if (category == null || category != "AIORDI")
            {
                if (category == "AI" || category == "DI")
                {
                    areaType = "I";
                }
                else if (category == "AO" || category == "DO")
                {
                    areaType = "Q";
                }
            }

            // 读取扩展模块偏移数据
            string mtype = null;
            // These stay null when the lookup reply is missing, so the module then falls to the
            // all-zero address branch below.
            string addr_in = null;
            string addr_out = null;
            string addr_offset = null;

            log.Debug("读取扩展模块偏移数据（不匹配静态模块）");
            JToken param_module = new JObject();
            param_module["Name"] = moduleName;
            param_module["Category"] = category;
            // The lookup uses the incoming Name and the incoming Category, before Category is
            // overwritten further down.
            ServerClient.CreateRequest("/Module/GetModule", param_module)
                .Success((boolObject) =>
                {
                    log.Debug("成功读取扩展模块偏移数据");
                    JToken module_info = boolObject as JToken;
                    if (module_info != null)
                    {
                        mtype = module_info.Value<string>("Category");
                        addr_in = module_info.Value<string>("PortDI");
                        addr_out = module_info.Value<string>("PortDO");
                        // Port values are read as strings and later copied as strings into the
                        // address fields. ChannelGroupBuilderImpl, by contrast, writes integers to
                        // the same fields.
                        addr_offset = module_info.Value<string>("PortAIO");
                    }
                })
                .Error((ex) =>
                {
                    throw new Exception("未能成功通过扩展模块偏移数据", ex);
                })
                .Request();

            // 给IOC模块配置内存分组
            string mPointerId = null;
            // A GroupBased pointer is allocated under the module's ParentId in the area chosen
            // above. No DataId is sent, because the group Id only exists after AddGroup below.
            JToken mPointerDataId = new JObject();
            mPointerDataId["ParentId"] = param.Value<string>("ParentId");
            mPointerDataId["StorageArea"] = areaType;
            mPointerDataId["PointerType"] = "GroupBased";
            ServerClient.CreateRequest("/TMMM/AddPointer", mPointerDataId)
                .Success((mPointerObject) =>
                {
                    log.Debug("成功添加扩展模块的内存分组指针");
                    JToken mPointer = mPointerObject as JToken;
                    mPointerId = mPointer.Value<string>("Id");
                })
                .Error((ex) =>
                {
                    throw new Exception("给扩展模块分配内存分组指针失败", ex);
                })
                .Request();

            // Category is overwritten with the module name, so the original category is gone after
            // this line. It has already been used for the area choice and the lookup.
            param["Category"] = moduleName;
            param["Model"] = "P7";
            param["StartByte"] = 0;
            param["OpenStatus"] = 0;
            param["Description"] = "";
            // The branch follows the type returned by the lookup (mtype), not the category sent
            // in. For example, a DI module with PortDI "4" gets AddrIn "4", AddrOut "0" and
            // AddrOffset "0". AI and AO share the PortAIO offset, and an unknown or missing type
            // gets "0" in all three fields.
            if (mtype == "DI")
            {
                param["AddrIn"] = addr_in;
                param["AddrOut"] = "0";
                param["AddrOffset"] = "0";
            }
            else if (mtype == "DO")
            {
                param["AddrIn"] = "0";
                param["AddrOut"] = addr_out;
                param["AddrOffset"] = "0";
            }
            else if (mtype == "AI" || mtype == "AO")
            {
                param["AddrIn"] = "0";
                param["AddrOut"] = "0";
                param["AddrOffset"] = addr_offset;
            }
            else
            {
                param["AddrIn"] = "0";
                param["AddrOut"] = "0";
                param["AddrOffset"] = "0";
            }


            log.Debug("调用数据库模块添加扩展模块");
            string groupId = null;
            // The enriched param, carrying every field set above, is what gets stored.
            ServerClient.CreateRequest("/ChannelGroup/AddGroup", param)
                .Success((groupIdObject) =>
                {
                    log.Debug("数据库模块成功添加扩展模块");
                    groupId = groupIdObject as string;
                })
                .Error((ex) =>
                {
                    throw new Exception("数据库模块未能成功添加扩展模块", ex);
                })
                .Request();
            // A null or empty Id, which includes a reply that is not a string, counts as failure
            // and raises an exception with no inner cause.
            if (groupId == null || groupId.Length < 1)
            {
                throw new Exception("数据库模块未能成功添加扩展模块", null);
            }

            return groupId;
        }

        /// <summary>
        /// 添加智能IOC模块（不带通道）
        /// </summary>
        /// <param name="param">智能IOC模块</param>
        /// <returns>新增智能IOC模块标识</returns>
        public virtual string AddModule(JToken param)
        {
            // Unlike AddModuleByName, this allocates no pointer and fills in no fields; param is
            // stored exactly as received.
            string groupId = null;

            log.Debug("调用数据库模块添加扩展模块");
            ServerClient.CreateRequest("/ChannelGroup/AddGroup", param)
                .Success((groupIdObject) =>
                {
                    log.Debug("数据库模块成功添加扩展模块");
                    groupId = groupIdObject as string;
                })
                .Error((ex) =>
                {
                    throw new Exception("数据库模块未能成功添加扩展模块", ex);
                })
                .Request();
            if (groupId == null || groupId.Length < 1)
            {
                throw new Exception("数据库模块未能成功添加扩展模块", null);
            }

            return groupId;
        }

        /// <summary>
        /// 更新智能IOC模块（可带通道）
        /// </summary>
        /// <param name="param">智能IOC模块</param>
        public virtual void UpdateModule(JToken param)
        {
            //web系统下无内存分组，相关操作后使用反射机制重置内存分组

            log.Debug("调用数据库模块修改扩展模块");
            // The whole module object is sent, and the Success callback only logs.
            ServerClient.CreateRequest("/ChannelGroup/UpdateGroup", param)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功修改扩展模块");
                })
                .Error((ex) =>
                {
                    throw new Exception("数据库模块未能成功修改扩展模块", ex);
                })
                .Request();
        }

        /// <summary>
        /// 删除智能IOC模块（包含通道）
        /// </summary>
        /// <param name="param">智能IOC模块标识</param>
        public virtual void DeleteModule(string param)
        {
            //web系统下无内存分组，相关操作后使用反射机制重置内存分组

            log.Debug("调用数据库模块删除扩展模块");
            // Only the module identifier string is sent, and nothing is returned to the caller on
            // success.
            ServerClient.CreateRequest("/ChannelGroup/DeleteGroup", param)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功删除扩展模块");
                })
                .Error((ex) =>
                {
                    throw new Exception("数据库模块未能成功删除扩展模块", ex);
                })
                .Request();
        }

    }
}
