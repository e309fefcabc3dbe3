/*
 * Builds the variable entries for one PLC group. GetVariableList fetches the group's raw variables
 * from "/PLC/GetVariableListByGroup", numbers them and passes each one to GetVariable. GetVariable
 * resolves an address in two chained requests: the variable Id finds a record at
 * "/TMMM/GetVariableByDataId", and that record's StartIndex is then sent to
 * "/CALVOMEX/GenerateAddress". The returned AddrOffset and BitOffset go into the result. If either
 * lookup returns nothing, the method throws, which also ends the enclosing list.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Builder.Impl
{
    /// <summary>
    /// PLC变量构建器服务实现
    /// </summary>
    [AppServiceAttribute(Name = "PLCVariableBuilder", Type = typeof(IPLCVariableBuilder))]
    public class PLCVariableBuilderImpl : IPLCVariableBuilder
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 获取PLC变量列表
        /// </summary>
        /// <param name="param">组Id</param>
        /// <returns>PLC变量列表</returns>
        public JArray GetVariableList(string param)
        {
            log.Debug("获取PLC变量列表...");
            JArray variableJArray = null;
            log.Debug("调用数据库模块获取PLC变量列表");
            JArray variableListJArray = null;
            // The group Id is sent as the request payload. The array is read after Request()
            // returns and stays null if Success did not set it.
            ServerClient.CreateRequest("/PLC/GetVariableListByGroup", param).Success(delegate (Object variableListObject)
            {
                log.Debug("数据库模块成功获取PLC变量列表");
                variableListJArray = variableListObject as JArray;
            }).Error(delegate (System.Exception ex)
            {
                log.Error(ex, "数据库模块未能成功获取PLC变量列表");
            }).Request();
            if (variableListJArray != null && variableListJArray.Count > 0)
            {
                variableJArray = new JArray();
                int index = 0;
                // Variables are numbered 0, 1, 2 and so on in the order received, overwriting any
                // OrderNumber already in the record.
                foreach (JToken variableJson in variableListJArray)
                {
                    //设置变量索引
                    variableJson["OrderNumber"] = index;
                    index = index + 1;

                    JToken variable = GetVariable(variableJson);
                    if (variable != null)
                    {
                        variableJArray.Add(variable);
                    }
                }
            }
            log.Debug("获取完成");
            // An empty or failed fetch yields null, not an empty array, which is why the group
            // builder tests for null before counting.
            return variableJArray != null && variableJArray.Count > 0 ? variableJArray : null;
        }

        /// <summary>
        /// 获取PLC变量
        /// </summary>
        /// <param name="param">PLC变量Json</param>
        /// <returns>PLC变量</returns>
        public JToken GetVariable(JToken param)
        {
            log.Debug("获取PLC变量...");
            // Id is needed for the memory lookup but is not copied into the output.
            string id = param.Value<string>("Id");
            string name = param.Value<string>("Name");
            string dataType = param.Value<string>("DataType");
            string iotype = param.Value<string>("IOType");
            Boolean opc = param.Value<Boolean>("OPC");
            int orderNumber = param.Value<int>("OrderNumber");

            log.Debug("调用内存管理模块获取PLC变量的内存变量");
            JToken mVariableJToken = null;
            ServerClient.CreateRequest("/TMMM/GetVariableByDataId", id).Success(delegate (Object mVariableObject)
            {
                log.Debug("内存管理模块成功获取PLC变量的内存变量");
                mVariableJToken = mVariableObject as JToken;
            }).Error(delegate (System.Exception ex)
            {
                log.Error(ex, "内存管理模块未能成功获取PLC变量的内存变量");
            }).Request();
            // This NullReferenceException is thrown with no catch in this class or in the group
            // and device builders above it, so one unresolved variable aborts the whole build.
            if (mVariableJToken == null)
            {
                throw new System.NullReferenceException("无法获取PLC变量的内存变量");
            }
            int startIndex = mVariableJToken.Value<int>("StartIndex");

            log.Debug("调用全局变量管理模块获取PLC变量的地址");
            JToken addressJToken = null;
            // The address request needs StartIndex from the previous response, so these two
            // requests must stay in this order.
            ServerClient.CreateRequest("/CALVOMEX/GenerateAddress", startIndex).Success(delegate (Object addressObject)
            {
                log.Debug("全局变量管理模块成功获取PLC变量的地址");
                addressJToken = addressObject as JToken;
            }).Error(delegate (System.Exception ex)
            {
                log.Error(ex, "全局变量管理模块未能成功获取PLC变量的地址");
            }).Request();
            if (addressJToken == null)
            {
                throw new System.NullReferenceException("无法获取PLC变量的地址");
            }
            // Only AddrOffset and BitOffset are taken from the address response; any other fields
            // are ignored.
            int addrOffset = addressJToken.Value<int>("AddrOffset");
            int bitOffset = addressJToken.Value<int>("BitOffset");

            JToken variable = new JObject();
            variable["Name"] = name;
            variable["DataType"] = dataType;
            variable["IOType"] = iotype;
            variable["OPC"] = opc;
            variable["AddrOffset"] = addrOffset;
            variable["BitOffset"] = bitOffset;
            variable["OrderNumber"] = orderNumber;
            log.Debug("获取完成");
            return variable;
        }
    }
}
