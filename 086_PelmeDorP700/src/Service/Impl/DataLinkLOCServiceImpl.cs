/*
 * Creates a local channel controller and the database records that depend on it through a fixed
 * chain of requests on ServerClient. The chain adds the controller, then its protocol, its network
 * and serial port entries, its slave position, 15 expansion module positions and its input and
 * output memory groups, and finally the module channel groups through ChannelGroupService. AddIOC
 * drives the sequence and passes the new controller id into every later request, so each step
 * after /LOC/AddIOC relies on the earlier Success callback having set that id. Each failing
 * request throws from its Error callback with a message naming the step. AllocMemory needs both
 * the parent id and the controller id, and it creates 15 input and 15 output module pointers with
 * OrderNumber 0 to 14, the same range as the module positions.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using TorvoLin;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// 本地通道控制器接口实现
    /// </summary>
    [AppService(Names = new string[] { "DataLinkLOCService" }, Types = new Type[] { typeof(IDataLinkLOCService) })]
    public class DataLinkLOCServiceImpl : IDataLinkLOCService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 数据库模块客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 通道组服务
        /// </summary>
        [AppResource("DataLinkChannelGroupService")]
        public IDataLinkChannelGroupService ChannelGroupService;

        /// <summary>
        /// 语言翻译
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// 界面日志
        /// </summary>
        [AppResource("LoggerGUI")]
        public ILoggerGUI LoggerGUI;

        /// <see cref="IDataLinkLOCService.AddIOC(JToken, JToken)"/>
        public string AddIOC(JToken param, JToken iocJToken)
        {
            // The message is shown before any database request, so it appears even when a later
            // step throws.
            String addLocalIOCMessage = LanguageHelper.Translate("${P700.Component.LOC.AddLocalIO}");
            log.Debug("添加本地通道控制器...");
            LoggerGUI.ShowMessage(addLocalIOCMessage);

            string iocId = null;
            // parentId comes from param and everything else comes from iocJToken. parentId is
            // reused later as the scope for the slave position lookup and for the free memory
            // pointers in AllocMemory.
            string parentId = param.Value<string>("ParentId");
            string name = iocJToken.Value<string>("Name");
            string locType = iocJToken.Value<string>("LOCType");
            string locTypeName = iocJToken.Value<string>("LOCTypeName");
            string protocol = iocJToken.Value<string>("Protocol");
            int orderNumber = iocJToken.Value<int>("OrderNumber");
            string description = iocJToken.Value<string>("Description");
            // These as-casts give null when a list is missing or is not an array. Only ModuleList
            // is checked for that below. The ETH and COM lists go straight into foreach loops,
            // which need a non-null array.
            JArray ethJArray = iocJToken["ETHList"] as JArray;
            JArray comJArray = iocJToken["COMList"] as JArray;
            JArray moduleJArray = iocJToken["ModuleList"] as JArray;
            // The name and description read above are replaced here with fixed values. description
            // and groupName are later passed to ChannelGroupService as the parent description and
            // parent name of the module groups.
            name = "Local IOC";
            // The protocol record is typed with the controller's own LOCType under the fixed type
            // name "IOC".
            string iocType = locType;
            string iocTypeName = "IOC";
            description = "LOC(0)";
            string groupName = "A00_IOC";

            //调用数据库模块添加本地通道控制器
            log.Debug("调用数据库模块添加本地通道控制器");
            JToken iocParam = new JObject();
            iocParam["ParentId"] = parentId;
            iocParam["Name"] = name;
            iocParam["LOCType"] = locType;
            iocParam["LOCTypeName"] = locTypeName;
            iocParam["Protocol"] = protocol;
            iocParam["OrderNumber"] = orderNumber;
            iocParam["Description"] = description;
            // The returned id is kept only if it is a string. Every later request uses iocId as
            // ParentId or DataId, so this callback must have set it before Request() returns and
            // the next step builds its parameters.
            ServerClient.CreateRequest("/LOC/AddIOC", iocParam)
            .Success((iocIdObject) =>
            {
                log.Debug("数据库模块成功添加本地通道控制器");
                iocId = iocIdObject as string;
            }).Error((ex) =>
            {
                // The exception wraps the request error. It is raised inside the callback, and
                // nothing in this method catches it.
                throw new Exception("数据库模块未能成功添加本地通道控制器", ex);
            }).Request();
            
            //调用数据库模块添加本地通道控制器的协议
            log.Debug("添加通道控制器协议");
            JToken protocolParam = new JObject();
            // The protocol record receives both the new controller id and the original parentId,
            // the latter as GrandParentId.
            protocolParam["ParentId"] = iocId;
            protocolParam["IOCType"] = iocType;
            protocolParam["IOCTypeName"] = iocTypeName;
            protocolParam["GrandParentId"] = parentId;
            ServerClient.CreateRequest("/IOCProtocol/AddProtocol", protocolParam)
            .Success((_) =>
            {
                log.Debug("成功添加通道控制器协议");
            }).Error((ex) =>
            {
                throw new Exception("无法添加通道控制器协议", ex);
            }).Request();

            //调用数据库模块添加本地通道控制器的网络配置
            log.Debug("添加网络协议列表");
            // Each list helper receives the controller id wrapped in a JObject and adds one record
            // per array entry, in array order.
            JToken ethListParam = new JObject();
            ethListParam["ParentId"] = iocId;
            this.AddETHList(ethListParam, ethJArray);

            //调用数据库模块添加本地通道控制器的串行端口配置
            log.Debug("添加串行端口协议列表");
            JToken comListParam = new JObject();
            comListParam["ParentId"] = iocId;
            this.AddCOMList(comListParam, comJArray);

            //调用数据库模块分配本地通道控制器的位置
            log.Debug("获取本地通道控制器的位置");
            // The local controller takes the Slave position named "0" under the parent. The
            // position is first looked up by key, and its Id is then allocated to the controller
            // with DataId set to iocId.
            string positionId = null;
            JToken localPositionParam = new JObject();
            localPositionParam["ParentId"] = parentId;
            localPositionParam["Category"] = "Slave";
            localPositionParam["Name"] = "0";
            ServerClient.CreateRequest("/Position/GetResourceByKey", localPositionParam)
            .Success((positionObject) =>
            {
                log.Debug("成功获取本地通道控制器的位置");
                JToken position = positionObject as JToken;
                positionId = position.Value<string>("Id");
            }).Error((ex) =>
            {
                throw new Exception("无法获取本地通道控制器的位置", ex);
            }).Request();
            log.Debug("分配本地通道控制器的位置");
            JToken allocParam = new JObject();
            // positionId is set only by the lookup's Success callback. The allocation therefore
            // depends on that lookup having completed before this request is built.
            allocParam["ResourceId"] = positionId;
            allocParam["DataId"] = iocId;
            ServerClient.CreateRequest("/Position/AllocResource", allocParam)
            .Success((_) =>
            {
                log.Debug("成功分配本地通道控制器的位置");
            }).Error((ex) =>
            {
                throw new Exception("无法分配本地通道控制器的位置", ex);
            }).Request();

            //调用数据库模块添加扩展模块位置列表
            log.Debug("添加扩展模块位置列表");
            // Exactly 15 expansion module positions are created. Their names run from "1" to "15"
            // while OrderNumber runs from 0 to 14, so for index 4 the position is named "5" with
            // OrderNumber 4. They belong to the same IOModule category that
            // ChannelGroupPositionServiceImpl.GetPositionList queries as free resources.
            for (int index = 0; index < 15; index++)
            {
                log.Debug("添加扩展模块位置");
                JToken moduleparam = new JObject();
                moduleparam["ParentId"] = iocId;
                moduleparam["Name"] = (index + 1).ToString();
                moduleparam["Category"] = "IOModule";
                moduleparam["OrderNumber"] = index;
                moduleparam["Description"] = "扩展模块位置";
                ServerClient.CreateRequest("/Position/AddResource", moduleparam)
                .Success((_) =>
                {
                    log.Debug("成功添加扩展模块的位置");
                }).Error((ex) =>
                {
                    throw new Exception("无法添加扩展模块的位置", ex);
                }).Request();
            }

            //调用数据库模块分配本地通道控制器的内存分组指针和内存分组
            log.Debug("分配通道控制器的内存分组");
            // Memory is allocated only after the controller, its ports and its positions exist.
            // AllocMemory needs the parent id to find free slave pointers and the controller id to
            // own the module pointers.
            JToken allocMemoryParam = new JObject();
            allocMemoryParam["ParentId"] = parentId;
            allocMemoryParam["IOCId"] = iocId;
            AllocMemory(allocMemoryParam);

            // A null or empty ModuleList skips channel group creation, so the controller can still
            // end up with positions and memory but no modules.
            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                //调用数据库模块添加扩展模块的通道组
                log.Debug("添加扩展模块列表");
                JToken moduleListParam = new JObject();
                moduleListParam["ParentId"] = iocId;
                moduleListParam["ParentName"] = groupName;
                moduleListParam["ParentDescription"] = description;
                ChannelGroupService.AddModuleList(moduleListParam, moduleJArray);
            }

            log.Debug("添加完成");
            // Returns the id from /LOC/AddIOC, which is null if that response was not a string.
            return iocId;
        }

        /// <summary>
        /// 添加网络配置列表
        /// </summary>
        /// <param name="param">本地通道控制器标识</param>
        /// <param name="ethJArray">网络配置列表</param>
        private void AddETHList(JToken param, JArray ethJArray)
        {
            log.Debug("添加本地通道控制器的网络配置列表...");
            // ethJArray must not be null, because foreach over a null array throws. Each element
            // is added on its own, and the ids that AddETH returns are discarded.
            foreach (JToken ethJToken in ethJArray)
            {
                this.AddETH(param, ethJToken);
            }
            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加网络配置
        /// </summary>
        /// <param name="param">本地通道控制器的标识</param>
        /// <param name="ethJToken">网络配置</param>
        /// <returns>网络配置标识</returns>
        private string AddETH(JToken param, JToken ethJToken)
        {
            log.Debug("添加本地通道控制器的网络配置...");
            string ethId = null;
            string parentId = param.Value<string>("ParentId");
            string name = ethJToken.Value<string>("Name");
            string path = ethJToken.Value<string>("Path");
            string ipAddress = ethJToken.Value<string>("IPAddress");
            bool enable = ethJToken.Value<bool>("Enable");
            int orderNumber = ethJToken.Value<int>("OrderNumber");
            // A missing or empty name is replaced by "ip" followed by OrderNumber + 1. For
            // OrderNumber 0 the name becomes "ip1", and for OrderNumber 2 it becomes "ip3".
            if (name == null || name.Length < 1)
            {
                name = "ip" + (orderNumber + 1).ToString();
            }

            //调用数据库模块添加网络配置
            log.Debug("调用数据库模块添加网络配置");
            JToken ethParam = new JObject();
            ethParam["ParentId"] = parentId;
            ethParam["Name"] = name;
            ethParam["Path"] = path;
            ethParam["IPAddress"] = ipAddress;
            ethParam["Enable"] = enable;
            ethParam["OrderNumber"] = orderNumber;
            ServerClient.CreateRequest("/ETHProtocol/AddProtocol", ethParam)
            .Success((ethIdObject) =>
            {
                log.Debug("数据库模块成功添加网络配置");
                // The id is returned only when the response is a string. Otherwise AddETH returns
                // null.
                ethId = ethIdObject as string;
            }).Error((ex) =>
            {
                throw new Exception("数据库模块无法添加添加网络配置", ex);
            }).Request();

            log.Debug("添加完成");
            return ethId;
        }

        /// <summary>
        /// 添加串行端口配置列表
        /// </summary>
        /// <param name="param">本地通道控制器标识</param>
        /// <param name="comJArray">串行端口配置列表</param>
        private void AddCOMList(JToken param, JArray comJArray)
        {
            log.Debug("添加本地通道控制器的串行端口配置列表...");
            // comJArray has the same non-null requirement as the ETH list. The ids returned by
            // AddCOM are discarded.
            foreach (JToken comJToken in comJArray)
            {
                this.AddCOM(param, comJToken);
            }
            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加串行端口配置
        /// </summary>
        /// <param name="param">通道控制器的标识</param>
        /// <param name="comJToken">串行端口配置</param>
        /// <returns>串行端口配置标识</returns>
        private string AddCOM(JToken param, JToken comJToken)
        {
            log.Debug("添加本地通道控制器的串行端口配置...");
            string comId = null;
            string parentId = param.Value<string>("ParentId");
            string portType = comJToken.Value<string>("PortType");
            string portTypeName = comJToken.Value<string>("PortTypeName");
            string path = comJToken.Value<string>("Path");
            // The serial settings are read and forwarded as strings without parsing, so their
            // format is whatever the caller supplied.
            string baudRate = comJToken.Value<string>("BaudRate");
            string dataBit = comJToken.Value<string>("DataBit");
            string checkBit = comJToken.Value<string>("CheckBit");
            string stopBit = comJToken.Value<string>("StopBit");
            string timeout = comJToken.Value<string>("Timeout");
            bool enable = comJToken.Value<bool>("Enable");
            int orderNumber = comJToken.Value<int>("OrderNumber");

            //调用数据库模块添加串行端口配置
            log.Debug("调用数据库模块添加本地通道控制器的串行端口配置");
            JToken comParam = new JObject();
            comParam["ParentId"] = parentId;
            comParam["PortType"] = portType;
            comParam["PortTypeName"] = portTypeName;
            comParam["Path"] = path;
            comParam["BaudRate"] = baudRate;
            comParam["DataBit"] = dataBit;
            comParam["CheckBit"] = checkBit;
            comParam["StopBit"] = stopBit;
            comParam["Timeout"] = timeout;
            comParam["Enable"] = enable;
            comParam["OrderNumber"] = orderNumber;
            ServerClient.CreateRequest("/LOCCOMProtocol/AddProtocol", comParam)
            .Success((comIdObject) =>
            {
                log.Debug("数据库模块成功添加本地通道控制器的串行端口配置");
                comId = comIdObject as string;
            }).Error((ex) =>
            {
                throw new Exception("数据库模块未能成功添加本地通道控制器的串行端口配置", ex);
            }).Request();

            log.Debug("添加完成");
            return comId;
        }

        /// <summary>
        /// 分配内存分组
        /// </summary>
        /// <param name="param">本地通道控制器的标识</param>
        private void AllocMemory(JToken param)
        {
            // The method runs in four phases. First it finds the free input and output slave
            // pointers under the parent. Then it looks up the memory group attached to each,
            // allocates both pointers to the controller, and finally adds 15 input and 15 output
            // module pointers, each with its own group appended under the controller's group.
            string parentId = param.Value<string>("ParentId");
            string iocId = param.Value<string>("IOCId");

            //调用数据库模块给本地通道控制器分配输入内存分组指针
            log.Debug("获取本地通道控制器的输入内存分组指针");
            // The input area uses StorageArea "I" and the output area uses "Q". Apart from that
            // letter and the variables they fill, the two halves of the method follow the same
            // steps.
            string iIOCPointerId = null;
            JToken iIOCPointerParam = new JObject();
            iIOCPointerParam["ParentId"] = parentId;
            iIOCPointerParam["StorageArea"] = "I";
            iIOCPointerParam["PointerType"] = "Slave";
            ServerClient.CreateRequest("/TMMM/GetFreePointer", iIOCPointerParam)
            .Success((iIOCPointerObject) =>
            {
                log.Debug("成功获取本地通道控制器的输入内存分组指针");
                JToken iIOCPointer = iIOCPointerObject as JToken;
                iIOCPointerId = iIOCPointer.Value<string>("Id");
            }).Error((ex) =>
            {
                throw new Exception("无法获取本地通道控制器的输入内存分组指针", ex);
            }).Request();

            //调用数据库模块给本地通道控制器分配输入内存分组
            log.Debug("获取本地通道控制器的输入内存分组");
            string iIOCMBlockId = null;
            JToken iIOCMBlockParam = new JObject();
            // The group is looked up by the pointer id found in the previous step, so this request
            // depends on iIOCPointerId having been set by that callback.
            iIOCMBlockParam["DataId"] = iIOCPointerId;
            iIOCMBlockParam["StorageArea"] = "I";
            iIOCMBlockParam["Category"] = "Slave";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", iIOCMBlockParam)
            .Success((iIOCMBlockObject) =>
            {
                log.Debug("成功获取本地通道控制器的输入内存分组");
                JToken iIOCMBlock = iIOCMBlockObject as JToken;
                iIOCMBlockId = iIOCMBlock.Value<string>("Id");
            }).Error((ex) =>
            {
                throw new Exception("无法获取本地通道控制器的输入内存分组", ex);
            }).Request();

            //调用数据库模块给本地通道控制器分配输出内存分组指针
            log.Debug("获取本地通道控制器的输出内存分组指针");
            string qIOCPointerId = null;
            JToken qIOCPointerParam = new JObject();
            qIOCPointerParam["ParentId"] = parentId;
            qIOCPointerParam["StorageArea"] = "Q";
            qIOCPointerParam["PointerType"] = "Slave";
            ServerClient.CreateRequest("/TMMM/GetFreePointer", qIOCPointerParam)
            .Success((qIOCPointerObject) =>
            {
                log.Debug("成功获取本地通道控制器的输出内存分组指针");
                JToken qIOCPointer = qIOCPointerObject as JToken;
                qIOCPointerId = qIOCPointer.Value<string>("Id");
            }).Error((ex) =>
            {
                throw new Exception("无法获取本地通道控制器的输出内存分组指针", ex);
            }).Request();

            //调用数据库模块给本地通道控制器分配输出内存分组
            log.Debug("获取本地通道控制器的输出内存分组");
            string qIOCMBlockId = null;
            JToken qIOCMBlockParam = new JObject();
            // The output group lookup depends on qIOCPointerId in the same way the input lookup
            // depends on its pointer id.
            qIOCMBlockParam["DataId"] = qIOCPointerId;
            qIOCMBlockParam["StorageArea"] = "Q";
            qIOCMBlockParam["Category"] = "Slave";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", qIOCMBlockParam)
            .Success((qIOCMBlockObject) =>
            {
                log.Debug("成功获取本地通道控制器的输入内存分组");
                JToken qIOCMBlock = qIOCMBlockObject as JToken;
                qIOCMBlockId = qIOCMBlock.Value<string>("Id");
            }).Error((ex) =>
            {
                throw new Exception("无法获取本地通道控制器的输出内存分组", ex);
            }).Request();

            //分配通道控制器的输入内存分组指针
            log.Debug("分配本地通道控制器的输入内存分组指针");
            // The pointers are bound to the controller through DataId only after both groups have
            // been found by those pointers' ids.
            JToken allocIOCIPointerParam = new JObject();
            allocIOCIPointerParam["PointerId"] = iIOCPointerId;
            allocIOCIPointerParam["DataId"] = iocId;
            ServerClient.CreateRequest("/TMMM/AllocPointer", allocIOCIPointerParam)
            .Success((_) =>
            {
                log.Debug("成功分配本地通道控制器的输入内存分组指针");
            }).Error((ex) =>
            {
                throw new Exception("无法分配本地通道控制器的输入内存分组指针", ex);
            }).Request();

            //分配通道控制器的输出内存分组指针
            log.Debug("分配本地通道控制器的输出内存分组指针");
            JToken allocIOCQPointerParam = new JObject();
            allocIOCQPointerParam["PointerId"] = qIOCPointerId;
            allocIOCQPointerParam["DataId"] = iocId;
            ServerClient.CreateRequest("/TMMM/AllocPointer", allocIOCQPointerParam)
            .Success((_) =>
            {
                log.Debug("成功分配本地通道控制器的输出内存分组指针");
            }).Error((ex) =>
            {
                throw new Exception("无法分配本地通道控制器的输出内存分组指针", ex);
            }).Request();

            //调用数据库模块给扩展模块IO控制器分配输入内存分组指针
            log.Debug("添加扩展模块输入内存分组指针列表");
            // For each index from 0 to 14, a module pointer is created under the controller with
            // that OrderNumber. A group of size 136 is then appended under the controller's input
            // group, with the new pointer as its DataId.
            for (int index = 0; index < 15; index++)
            {
                //为扩展模块在数据库中创建输入内存分组指针
                log.Debug("添加扩展模块输入内存分组指针");
                string iModulePointerId = null;
                JToken iModulePointerParam = new JObject();
                iModulePointerParam["ParentId"] = iocId;
                iModulePointerParam["StorageArea"] = "I";
                iModulePointerParam["PointerType"] = "IOModule";
                iModulePointerParam["OrderNumber"] = index;
                iModulePointerParam["Description"] = "扩展模块输入内存分组";
                ServerClient.CreateRequest("/TMMM/AddPointer", iModulePointerParam)
                .Success((iModulePointerIdObject) =>
                {
                    log.Debug("成功添加扩展模块输入内存分组指针");
                    iModulePointerId = iModulePointerIdObject as string;
                }).Error((ex) =>
                {
                    throw new Exception("无法添加扩展模块输入内存分组指针", ex);
                }).Request();

                //为扩展模块在数据库中添加输入内存分组
                log.Debug("添加扩展模块输入内存分组");
                JToken iModuleBlockParam = new JObject();
                iModuleBlockParam["ParentId"] = iIOCMBlockId;
                // iModulePointerId is declared inside the loop, so each group is tied to the
                // pointer created in the same iteration.
                iModuleBlockParam["DataId"] = iModulePointerId;
                iModuleBlockParam["StorageArea"] = "I";
                iModuleBlockParam["Category"] = "IOModule";
                iModuleBlockParam["Size"] = (ulong)136;
                iModuleBlockParam["Description"] = "扩展模块输入内存分组";
                ServerClient.CreateRequest("/TMMM/AppendGroup", iModuleBlockParam)
                .Success((_) =>
                {
                    log.Debug("成功添加扩展模块输入内存分组");
                }).Error((ex) =>
                {
                    throw new Exception("无法添加扩展模块输入内存分组");
                }).Request();
            }

            //调用数据库模块给扩展模块IO控制器分配输出内存分组指针
            log.Debug("添加扩展模块输出内存分组指针列表");
            // This loop works like the input loop but in area "Q", appending each module group
            // under the controller's output group found earlier.
            for (int index = 0; index < 15; index++)
            {
                //为扩展模块在数据库中创建输出内存分组指针
                log.Debug("添加扩展模块输出内存分组指针");
                string qModulePointerId = null;
                JToken qModulePointerParam = new JObject();
                qModulePointerParam["ParentId"] = iocId;
                qModulePointerParam["StorageArea"] = "Q";
                qModulePointerParam["PointerType"] = "IOModule";
                qModulePointerParam["OrderNumber"] = index;
                qModulePointerParam["Description"] = "扩展模块输出内存分组";
                ServerClient.CreateRequest("/TMMM/AddPointer", qModulePointerParam)
                .Success((qModulePointerIdObject) =>
                {
                    log.Debug("成功添加扩展模块输出内存分组指针");
                    qModulePointerId = qModulePointerIdObject as string;
                }).Error((ex) =>
                {
                    throw new Exception("无法添加扩展模块输出内存分组指针", ex);
                }).Request();

                //为扩展模块在数据库中添加输出内存分组
                log.Debug("添加扩展模块输出内存分组");
                JToken qModuleBlockParam = new JObject();
                // qIOCMBlockId comes from the output group lookup, so every output module group
                // sits under that one group.
                qModuleBlockParam["ParentId"] = qIOCMBlockId;
                qModuleBlockParam["DataId"] = qModulePointerId;
                qModuleBlockParam["StorageArea"] = "Q";
                qModuleBlockParam["Category"] = "IOModule";
                qModuleBlockParam["Size"] = (ulong)136;
                qModuleBlockParam["Description"] = "扩展模块输出内存分组";
                ServerClient.CreateRequest("/TMMM/AppendGroup", qModuleBlockParam)
                .Success((_) =>
                {
                    log.Debug("成功添加扩展模块输出内存分组");
                }).Error((ex) =>
                {
                    throw new Exception("无法添加扩展模块输出内存分组");
                }).Request();
            }
        }
    }
}
