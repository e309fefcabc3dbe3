/*
 * Creates a PROFINET virtual submodule under a slave from two inputs. The request gives the slave,
 * the parent project GSD entry, and the base name and description. The submodule template gives
 * the GSD id, an optional project GSD submodule id, the position name, the order number and the
 * group lists. If the template has no project GSD submodule id, one is looked up; then the name
 * and description are built and the record is stored through the event server. Only when that
 * returns an id are the position claimed, a data length preset linked, and the variable group hub
 * and argument group list added.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 数据链接层PROFINET虚拟子模块A服务接口的实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetVirtualSubModuleAService",
        Type = typeof(IDataLinkProfiNetVirtualSubModuleAService))]
    public class DataLinkProfiNetVirtualSubModuleAServiceImpl : IDataLinkProfiNetVirtualSubModuleAService
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 数据链接层PROFINET虚拟子模块位置D助手
        /// </summary>
        [AppResource("DataLinkProfiNetVirtualSubModulePositionDHelper")]
        public IDataLinkProfiNetVirtualSubModulePositionDHelper PositionHelper;

        /// <summary>
        /// 展现层PROFINET数据长度预设B服务
        /// </summary>
        [AppResource("PresentationProfiNetDataLengthPresetBService")]
        public IPresentationProfiNetDataLengthPresetBService DataLengthPresetService;

        /// <summary>
        /// 数据链接层PROFINET数据长度引用A服务
        /// </summary>
        [AppResource("DataLinkProfiNetDataLengthReferenceAService")]
        public IDataLinkProfiNetDataLengthReferenceAService DataLengthReferenceService;

        /// <summary>
        /// 数据链接层PROFINET变量分组集线A服务
        /// </summary>
        [AppResource("DataLinkProfiNetVariableGroupHubAService")]
        public IDataLinkProfiNetVariableGroupHubAService VariableGroupHubService;

        /// <summary>
        /// 数据链接层PROFINET参数分组A服务
        /// </summary>
        [AppResource("DataLinkProfiNetArgumentGroupAService")]
        public IDataLinkProfiNetArgumentGroupAService ArgumentGroupService;

        /// <summary>
        /// 数据链接层PROFINET子模块TGVM名称助手
        /// </summary>
        [AppResource("DataLinkProfiNetSubModuleCALVOMEXNameHelper")]
        public IDataLinkProfiNetSubModuleCALVOMEXNameHelper CALVOMEXNameHelper;

        /// <summary>
        /// 添加PROFINET虚拟子模块
        /// </summary>
        /// <param name="addModuleParam">添加PROFINET虚拟子模块的参数</param>
        /// <param name="moduleJToken">PROFINET虚拟子模块的JSON令牌</param>
        /// <returns>PROFINET子模块ID</returns>
        public string AddModule(JToken addModuleParam, JToken moduleJToken)
        {
            log.Debug("添加PROFINET虚拟子模块...");
            string moduleId = null;
            {
                // 添加主GSDML子模块的取值
                string slaveId = addModuleParam.Value<string>("ParentId");
                string fileId = addModuleParam.Value<string>("FileId");
                string gsdId = addModuleParam.Value<string>("GSDId");
                string tgsdId = addModuleParam.Value<string>("TGSDId");
                string name = addModuleParam.Value<string>("Name");
                string description = addModuleParam.Value<string>("Description");

                // 添加虚拟子模块的取值
                string mGsdId = moduleJToken.Value<string>("GSDId");
                string mTGsdId = moduleJToken.Value<string>("TGSDId");
                string positionName = moduleJToken.Value<string>("PositionName");
                int orderNumber = moduleJToken.Value<int>("OrderNumber");
                // "as JArray" yields null when the key is missing or holds something other than an
                // array, and that null is passed on to the group services.
                var varGroupList = moduleJToken["VariableGroupList"] as JArray;
                var argGroupList = moduleJToken["ArgumentGroupList"] as JArray;

                string calvomexName;
                // A template without a project GSD submodule id gets one looked up by its GSDId
                // under the request's TGSDId.
                if (string.IsNullOrEmpty(mTGsdId))
                {
                    log.Debug("调用数据库模块获取项目的GSD子模块");

                    JToken itemJToken = null;
                    {
                        JToken param = new JObject();
                        param["ParentId"] = tgsdId;
                        param["GSDId"] = mGsdId;
                        // The null check below relies on Success having set itemJToken by the time
                        // Request() returns.
                        ServerClient
                            .CreateRequest("/Project/GSD/Sub/GetModuleByGSDId", param)
                            .Success(itemObject =>
                            {
                                log.Debug("数据库模块成功获取项目的GSD子模块");
                                itemJToken = itemObject as JToken;
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "数据库模块未能成功获取项目的GSD子模块");
                            })
                            .Request();
                    }
                    // Nothing has been created yet, so returning null here leaves no partial
                    // records, positions or groups behind.
                    if (itemJToken == null)
                    {
                        log.Error("无法获取项目的GSD子模块");
                        log.Debug("添加完成");
                        return null;
                    }

                    // 获取项目的条目GSD子模块ID
                    mTGsdId = itemJToken.Value<string>("Id");
                }

                string num = positionName;
                {
                    // Positions shorter than two characters get a leading zero, so "3" becomes
                    // "03", while "12" and "123" are left as they are. PositionName must be
                    // non-null here.
                    int numLen = num.Length;
                    if (numLen < 2) num = num.PadLeft(2, '0');
                }

                // The module name is the parent name, then the CALVOMEX name or "_VSM" if there is
                // none, then the padded position. For example, "Dev" with no CALVOMEX name at position
                // "3" gives "Dev_VSM03".
                calvomexName = CALVOMEXNameHelper.GetName(mTGsdId);
                var name_temp = new StringBuilder(name);
                if (string.IsNullOrEmpty(calvomexName))
                {
                    name_temp.Append("_VSM");
                }
                else
                {
                    name_temp.Append(calvomexName);
                }
                name_temp.Append(num);
                name = name_temp.ToString();
                // The description uses the unpadded position, so "Dev" at position "3" gives "Dev
                // Virtual Sub Module(3)".
                var description_temp = new StringBuilder(description);
                description_temp.Append(" Virtual Sub Module(");
                description_temp.Append(positionName);
                description_temp.Append(")");
                description = description_temp.ToString();

                log.Debug("调用数据库模块添加PROFINET虚拟子模块");
                {
                    JToken param = new JObject();
                    param["ParentId"] = slaveId;
                    param["TGSDId"] = mTGsdId;
                    param["GSDId"] = mGsdId;
                    param["Name"] = name;
                    // New virtual submodules are marked virtual and not fixed;
                    // TransportProfiNetSubModuleServiceImpl refuses to move any module marked
                    // virtual.
                    param["IsVirtual"] = true;
                    param["IsFixed"] = false;
                    param["OrderNumber"] = orderNumber;
                    param["Description"] = description;
                    ServerClient
                        .CreateRequest("/ProfiNet/Sub/AddModule", param)
                        .Success(moduleIdObject =>
                        {
                            log.Debug("数据库模块成功添加PROFINET虚拟子模块");
                            moduleId = moduleIdObject as string;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "数据库模块未能成功添加PROFINET虚拟子模块");
                        })
                        .Request();
                }
                // An empty id counts as failure. In that case no position, reference or groups are
                // created, and the method returns moduleId as it stands.
                if (string.IsNullOrEmpty(moduleId))
                {
                    log.Error("无法添加PROFINET虚拟子模块");
                }
                else
                {
                    // 分配模块位置
                    JToken allocParam = new JObject();
                    allocParam["ParentId"] = slaveId;
                    allocParam["PositionName"] = positionName;
                    allocParam["DataId"] = moduleId;
                    // The position is claimed under the slave by its unpadded name and tied to the
                    // new module id.
                    PositionHelper.AllocPosition(allocParam);

                    // The preset is looked up by the slave id; if the slave has no preset, the
                    // module gets no data length reference.
                    JToken presetJToken = DataLengthPresetService.GetPresetByReference(slaveId);
                    if (presetJToken != null)
                    {
                        // 添加数据长度引用
                        string presetId = presetJToken.Value<string>("Id");
                        JToken lengthParam = new JObject();
                        lengthParam["ParentId"] = moduleId;
                        lengthParam["DataId"] = presetId;
                        DataLengthReferenceService.AddReference(lengthParam);
                    }

                    {
                        // 添加变量分组集
                        JToken varGroupParam = new JObject();
                        varGroupParam["ParentId"] = moduleId;
                        varGroupParam["TGSDId"] = mTGsdId;
                        varGroupParam["Name"] = name;
                        varGroupParam["Description"] = description;
                        // The hub receives the composed name and description, so it carries the
                        // same name as the module, for example "Dev_VSM03".
                        VariableGroupHubService.AddHub(varGroupParam, varGroupList);
                    }

                    {
                        // 添加参数分组列表
                        JToken argGroupParam = new JObject();
                        argGroupParam["ParentId"] = moduleId;
                        argGroupParam["TGSDId"] = mTGsdId;
                        // argGroupList can be null if the template has no ArgumentGroupList array;
                        // it is passed on unchanged.
                        ArgumentGroupService.AddGroupList(argGroupParam, argGroupList);
                    }
                }
            }
            // Logged on every path except the early return after a failed GSD lookup, which logs
            // the same message itself.
            log.Debug("添加完成");
            return moduleId;
        }
    }
}
