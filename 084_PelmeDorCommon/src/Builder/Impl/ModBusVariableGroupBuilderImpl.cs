/*
 * Builds the variable groups of one storage area. GetGroupList fetches the group records from the
 * database module and passes each one to GetGroup, which enriches the record in place. When the
 * injected UseStorageArea flag is set, GetGroup looks up the group's memory block in the TMMM
 * service, turns its absolute bit address into a byte address, and stores it as an input, output
 * or mixed offset according to IOType. GetGroup then loads the group's variables through the
 * variable builder and derives "Code" from the group name. Request failures are thrown as
 * exceptions rather than logged.
 */
using System;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using NLog;

namespace PelmeDor.Common.Builder.Impl
{
    /// <summary>
    /// ModBus变量分组建造器的实现
    /// </summary>
    [AppService(
        Names = new string[] { "ModBusVariableGroupBuilder" },
        Types = new Type[] { typeof(IModBusVariableGroupBuilder) })]
    public class ModBusVariableGroupBuilderImpl : IModBusVariableGroupBuilder
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region Resource

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 使用存储区域
        /// </summary>
        [AppResource("UseStorageArea")]
        public bool UseStorageArea;

        /// <summary>
        /// 变量构造器
        /// </summary>
        [AppResource("ModBusVariableBuilder")]
        public IModBusVariableBuilder VariableBuilder;

        #endregion //Resource

        #region Method

        /// <summary>
        /// 获取变量分组列表，主要调用数据库模块接口
        /// </summary>
        /// <param name="param">存储区域Id</param>
        /// <returns>
        /// "[
        ///	        {
        ///             "Id":"9FF25422-E799-4B7C-A028-9A33AC1874E9",
        ///             "Name":"AB",
        ///             "Size":32,
        ///	        },
        ///         ···
        ///         {
        ///         }
        /// ]"
        /// </returns>
        public JArray GetGroupList(string param)
        {
            //从数据库模块获取变量分组列表
            log.Debug("调用数据库模块获取变量分组列表");
            JArray groupJArray = null;
            // The storage area Id string is the request body.
            ServerClient.CreateRequest("/ModBusVariableGroupView/GetGroupList", param)
            .Success(groupListObject =>
            {
                log.Debug("数据库模块成功获取变量分组列表");
                // A reply that is not a JArray leaves groupJArray null, and the method returns
                // null.
                groupJArray = groupListObject as JArray;
            })
            .Error(ex =>
            {
                // Wraps and throws the database error, so a failing area stops the whole area list
                // build in the storage area builder.
                throw new Exception("数据库模块未能成功获取变量分组列表", ex);
            })
            .Request();
            if (groupJArray != null && groupJArray.Count > 0)
            {
                //进一步获取变量分组属性，主要是为获取变量分组提供内存，为构建变量列表提供入参
                foreach (JToken groupJToken in groupJArray)
                {
                    // GetGroup changes each token in place, so groupJArray returned below holds
                    // the enriched groups.
                    GetGroup(groupJToken);
                }
                return groupJArray;
            }
            else
            {
                //没有配置数据
                return null;
            }
        }

        /// <summary>
        /// 获取变量分组
        /// </summary>
        /// <param name="param">
        /// "{
        /// 	"Id":"首地址",
        /// 	"Name":"变量分组名称", 
        /// 	"Size":"大小(字节)",
        ///        "VariableList":
        ///	       [
        ///	        {
        ///             "Id":"9FF25422-E799-4B7C-A028-9A33AC1874E9",
        ///             "Name":"0.9",
        ///             "DataType":"BOOL"
        ///             "AddrOffset":1111,
        ///             "BitOffset":2222
        ///	        },
        ///         ···
        ///         {
        ///         }
        ///        ]
        /// }"
        /// </param>
        /// <returns>
        /// "{
        /// 	"Id":"首地址码",
        /// 	"Name":"变量分组名称", 
        /// 	"Address":"首地址",
        /// 	"Size":"大小",
        /// 	"DataType", "BOOL", "WORD", "COMPOSE"
        ///     "VariableList":
        ///	    [
        ///	    {
        ///         "Id":"9FF25422-E799-4B7C-A028-9A33AC1874E9",
        ///         "GlobalVariableName":"PLC.Write",
        ///         "BitLength":2,
        ///         "DataType":"INT",
        ///         "AddrOffset":1111,
        ///         "BitOffset":2222
        ///	         },
        ///	         ···
        ///	         {
        ///	         }
        ///	         ]
        /// }"
        /// </returns>
        public JToken GetGroup(JToken param)
        {
            //首地址码
            string groupId = param.Value<string>("Id");
            //变量分组名称
            string groupName = param.Value<string>("Name");
            //根据配置，插入分组对应的内存信息，为枚举ModBus内存变量植入转换信息
            if (UseStorageArea)
            {
                // IOType decides which offset key is written below: "0" writes AddrIn, "1" writes
                // AddrOut, and any other value, including a missing one, writes MAddrOffset.
                string ioType = param.Value<string>("IOType");
                string storageArea = param.Value<string>("StorageArea");
                //获取变量分组的内存区域
                log.Debug("获取变量分组的内存分组");
                JToken mBlockJToken = null;

                // The memory block is looked up by the group Id, the group's storage area and the
                // fixed category "ModBus".
                JToken mBlockDataJToken = new JObject();
                mBlockDataJToken["DataId"] = groupId;
                mBlockDataJToken["StorageArea"] = storageArea;
                mBlockDataJToken["Category"] = "ModBus";
                ServerClient.CreateRequest("/TMMM/GetGroupByKey", mBlockDataJToken)
                .Success(mBlockObject =>
                {
                    log.Debug("成功获取变量分组的内存分组");
                    mBlockJToken = mBlockObject as JToken;
                })
                .Error(ex =>
                {
                    throw new Exception("无法获取变量分组的内存分组", ex);
                })
                .Request();
                // Also covers a reply that is not a JToken, because the as-cast leaves null in
                // that case.
                if (mBlockJToken == null)
                {
                    throw new NullReferenceException("无法获取变量分组的内存分组");
                }
                // The memory block's own Id, not the group Id, is what the absolute address query
                // takes.
                string mBlockCode = mBlockJToken.Value<string>("Id");
                //获取内存绝对地址
                log.Debug("获取变量分组的内存分组的地址");
                ulong address = 0;
                ServerClient.CreateRequest("/TMMM/Group/GetAbsoluteAddress", mBlockCode)
                .Success(addressObject =>
                {

                    log.Debug("成功获取变量分组的内存分组的地址");
                    // Convert.ToUInt64 turns a null reply into 0 and throws a FormatException for
                    // a non-numeric string.
                    address = Convert.ToUInt64(addressObject);
                })
                .Error(ex =>
                {
                    throw new Exception("无法获取变量分组的内存分组的地址", ex);
                })
                .Request();
                //内存块以字节为单位，一个字节等于8位。
                ulong byteAddress = address / 8;
                //根据分组的数据方向设置内存块的偏移
                //一种供由时，设置其偏移地址，另一种放由时则清除（设置为0）偏移地址
                if (ioType == "0")
                {
                    // The bit address is divided by 8 with truncation. Example: bit address 4003
                    // gives byteAddress 500, written to AddrIn with AddrOut set to 0.
                    param["AddrIn"] = byteAddress;
                    param["AddrOut"] = 0;
                }
                else if (ioType == "1")
                {
                    param["AddrIn"] = 0;
                    // Mirror of the input case: the byte address goes to AddrOut and AddrIn is set
                    // to 0.
                    param["AddrOut"] = byteAddress;
                }
                else
                {
                    //兼而有之的变量分组
                    param["MAddrOffset"] = byteAddress;
                }
            }
            //获取变量刑列表
            JArray variableJArray = VariableBuilder.GetVariableList(groupId);
            // A group with no variables is returned without Count, Code or VariableList. The same
            // happens when the variable builder returns null.
            if (variableJArray != null && variableJArray.Count > 0)
            {
                //将属性加入到变量列表
                param["Count"] = variableJArray.Count;
                //根据分组名称判断变量前缀码
                //分组名称含/时，多个变量取第二个编码，单个变量取第一个编码；
                //分组名称为6/16且只有一个变量时，按变量的数据类型取6或16。
                if (groupName.Contains("/"))
                {
                    // Example: for a group named "A/B", two or more variables give Code "B" and
                    // exactly one variable gives Code "A".
                    string[] groupNames = groupName.Split('/');
                    if (variableJArray.Count > 1)
                    {
                        // Split yields at least two parts whenever the name contains "/", so index
                        // 1 exists. A trailing slash gives an empty Code.
                        param["Code"] = groupNames[1];
                    }
                    else
                    {
                        param["Code"] = groupNames[0];
                        // Only the exact name "6/16" gets this override, and the first variable's
                        // data type decides it.
                        if (groupName == "6/16")
                        {
                            JToken variableJToken = variableJArray[0];
                            string variableType = variableJToken.Value<string>("DataType");
                            // 16-bit types give "6" and 32-bit or 64-bit types give "16". Any
                            // other type, such as BOOL, keeps the "6" already taken from
                            // groupNames[0].
                            if (variableType == "INT" || variableType == "UINT" || variableType == "WORD")
                            {
                                param["Code"] = "6";
                            }
                            else if (
                                variableType == "DINT" || variableType == "DUINT" ||
                                variableType == "REAL" || variableType == "LREAL" || variableType == "DWORD")
                            {
                                param["Code"] = "16";
                            }
                        }
                    }
                }
                else
                {
                    // A name without "/" is used as the Code unchanged, whatever the number of
                    // variables.
                    param["Code"] = groupName;
                }
                // The list holds the variable tokens already rewritten by the variable builder,
                // with offsets relative to the group.
                param["VariableList"] = variableJArray;
            }
            // The token passed in is returned, now enriched, so the caller's array already holds
            // the changes.
            return param;
        }

        #endregion //Method
    }
}
