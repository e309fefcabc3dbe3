/*
 * Fetches the variables of one group from the database module and rewrites each variable's address
 * as a byte offset inside its group. GetVariableList calls GetVariable on every returned token,
 * which changes the token in place, and then renumbers OrderNumber from zero. BOOL addresses are
 * treated as bit addresses and all other types as word addresses. A failed request is thrown as an
 * exception, and an empty or non-array reply gives null.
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
    /// ModBus变量构建器的实现
    /// </summary>
    [AppService(
        Names = new string[] { "ModBusVariableBuilder" },
        Types = new Type[] { typeof(IModBusVariableBuilder) })]
    public class ModBusVariableBuilderImpl : IModBusVariableBuilder
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region Resource

        [AppResource]
        public IEventServerClient ServerClient;

        #endregion //Resource

        #region Method

        /// <summary>
        /// 获取变量列表，主要调用数据库模块接口
        /// </summary>
        /// <param name="param">
        /// "变量分组Id"
        /// </param>
        /// <returns>
        /// "[
        ///	        {
        ///             "Id":"9FF25422-E799-4B7C-A028-9A33AC1874E9",
        ///             "GlobalVariableName":"PLC.Write",
        ///             "BitLength":2,
        ///             "DataType":"INT",
        ///             "AddrOffset":653858,
        ///             "OrderNumber":4,
        ///         },
        ///         ······
        ///         {
        ///         }
        /// ]"
        /// </returns>
        public JArray GetVariableList(string param)
        {
            //从数据库模块获取变量列表
            log.Debug("调用数据库模块获取变量列表");
            JArray variableJArray = null;
            // The group Id string is the request body.
            ServerClient.CreateRequest("/ModBusVariableView/GetVariableListByGroupId", param)
            .Success(variableListObject =>
            {
                log.Debug("数据库模块成功获取变量列表");
                // A reply that is not a JArray leaves variableJArray null, and null is returned
                // below.
                variableJArray = variableListObject as JArray;
            })
            .Error(ex =>
            {
                // The original error is wrapped and thrown instead of being logged.
                throw new Exception("数据库未能成功模块获取变量列表", ex);
            })
            .Request();
            if (variableJArray != null && variableJArray.Count > 0)
            {
                //进一步获取变量属性，将绝对地址转换成相对于内存块的的偏移地址
                foreach (JToken variableJToken in variableJArray)
                {
                    // The return value is not needed, because GetVariable rewrites AddrOffset,
                    // BitOffset and Name in the same token.
                    GetVariable(variableJToken);
                }
                //重新为赋顺序码
                int count = variableJArray.Count;
                for (int index = 0; index < count; index++)
                {
                    JToken variableJToken = variableJArray[index];
                    // Replaces the database OrderNumber with the zero-based position in the list.
                    variableJToken["OrderNumber"] = index;
                }
                return variableJArray;
            }
            else
            {
                //没有可用数据
                return null;
            }
        }

        /// <summary>
        /// 获取ModBus变量
        /// </summary>
        /// <param name="param">
        /// "{
        /// 	"Id":"指令码",
        /// 	"GlobalVariableName":"变量名称",
        /// 	"AddrOffset":"轮训顺序码",
        /// 	"GroupAddrOffset":0,
        /// 	"Data, Type":"BOOL", "INT", "DINT", "BCD", "WORD", "REAL"
        /// }"
        /// </param>
        /// <returns>
        /// "{
        /// 	"Id":"指令码",    
        /// 	"Name":"变量名称",               
        /// 	"AddrOffset":"相对于内存块的偏移地址",
        /// 	"BitOffset":"数据位在字节中的偏移位置",
        /// 	"DataType":"BOOL", "INT", "DINT", "WORD", "REAL"
        /// }"
        /// </returns>
        public JToken GetVariable(JToken param)
        {
            string variableName = param.Value<string>("GlobalVariableName");
            // Both addresses are read as ulong, and the group's GroupAddrOffset is the base that
            // AddrOffset is measured from.
            ulong address = param.Value<ulong>("AddrOffset");
            ulong blockAddress = param.Value<ulong>("GroupAddrOffset");
            string dataType = param.Value<string>("DataType");
            //计算相对于内存块的偏移地址
            ulong addrOffset = 0;
            ulong bitOffset = 0;
            if (dataType == "BOOL")
            {
                // Requires address >= blockAddress, because the ulong subtraction would wrap
                // around below it. Example: address 5429 and block 5400 give 29 bits, which is
                // byte 3, bit 5.
                ulong bitAddrOffset = address - blockAddress;
                addrOffset = bitAddrOffset / 8;
                bitOffset = bitAddrOffset % 8;
            }
            else
            {
                ulong wordAddrOffset = address - blockAddress;
                // A word is two bytes. Example: address 653858 and block 653856 give 2 words,
                // which is byte offset 4 with BitOffset 0.
                addrOffset = wordAddrOffset * 2;
                bitOffset = 0;
            }
            // Overwrites the absolute AddrOffset in the token itself, so calling GetVariable twice
            // on one token would subtract the group address a second time.
            param["AddrOffset"] = addrOffset;
            param["BitOffset"] = bitOffset;
            // Copies GlobalVariableName into Name and keeps the original key as well.
            param["Name"] = variableName;
            return param;
        }

        #endregion //Method
    }
}
